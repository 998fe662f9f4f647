// The host's builders of the online and intro scenes that no named scene of the code holds:
// `Server` (ServerManager), `Account` (MysqlConnect's GUI form), `Intro` (Logo with its dark screen,
// and the movie logo) and `Loading` (Loading with its pictures).
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void AddOnline()
	{
		Host.scenes["Server"] = () => Online<ServerManager>();
		Host.scenes["Account"] = () => Online<MysqlConnect>();
		Host.scenes["Intro"] = Intro;
		Host.scenes["Loading"] = Loading;
	}

	static void Online<T>() where T : Component
	{
		Build.Make<Camera>("MainCamera").tag = "MainCamera";
		Build.Make<T>(typeof(T).Name);
	}

	static void Intro()
	{
		Build.Make<Camera>("MainCamera").tag = "MainCamera";
		GameObject dark = Host.Prefab("DarkScreen");
		dark.AddComponent<Renderer>();
		dark.AddComponent<DarkScreen>();
		Logo logo = Build.Obj("Logo").AddComponent<Logo>();
		logo.darkScreenObj = dark;
		logo.time = 4f;

		GameObject movie = Build.Obj("MovieLogo");
		movie.AddComponent<RawImage>();
		movie.AddComponent<AudioSource>();
		movie.AddComponent<MovieLogo>().movie = new MovieTexture { name = "movie_logo", audioClip = Build.Clip("movie_logo") };
	}

	static void Loading()
	{
		Build.Make<Camera>("MainCamera").tag = "MainCamera";
		Loading loading = Build.Make<Loading>("Loading");
		for (int i = 1; i <= 3; i++) Image("loading_" + i, loading.images.transform, "loading_" + i, true);
	}
}
