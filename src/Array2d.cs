/*
 * A fixed width × height grid of values. Reading outside the grid gives default(T) and writing
 * outside it does nothing, so callers can look at the neighbours of border cells without checks.
 */
public class Array2d<T>
{
	public int width;
	public int height;

	private T[,] cells;

	public Array2d(int _width, int _height)
	{
		width = _width;
		height = _height;
		cells = new T[width, height];
	}

	public bool InArray(int x, int y)
	{
		return x >= 0 && x < width && y >= 0 && y < height;
	}

	public T Get(int x, int y)
	{
		if (!InArray(x, y))
		{
			return default(T);
		}
		return cells[x, y];
	}

	public void Set(int x, int y, T value)
	{
		if (!InArray(x, y))
		{
			return;
		}
		cells[x, y] = value;
	}

	/// <summary>
	/// Fills every cell with value.
	/// </summary>
	public void Set(T value)
	{
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				cells[x, y] = value;
			}
		}
	}
}
