/*
 * An empty MonoBehaviour whose Start and Update hooks hold no code.
 */
using UnityEngine;
using tk2dRuntime.TileMap;

public class PreviewObject : MonoBehaviour
{
	#region Старт и обновление

	void Start()
	{

	}

	void Update()
	{

	}



	#endregion
}
