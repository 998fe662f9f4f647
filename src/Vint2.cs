/*
 * Mutable integer 2D vector with component-wise operators. zero and one build a new instance on
 * each access, so callers may change them freely.
 */
using UnityEngine;

// int vector2
public class Vint2
{
	public int x;
	public int y;

	public static Vint2 zero 
	{
		get {return new Vint2(0, 0);}
	}

	public static Vint2 one 
	{
		get {return new Vint2(1, 1);}
	}

	public Vint2()
	{

	}

	public Vint2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public Vint2(Vint2 v)
	{
		this.Set (v);
	}

	public void Set(int new_x, int new_y)
	{
		x = new_x;
		y = new_y;
	}

	public void Set(Vint2 v)
	{
		x = v.x;
		y = v.y;
	}

	public override bool Equals(object other)
	{
		if ((other is Vint2) == false)
			return false;
		
		Vint2 o = (Vint2)other;
		
		return x.Equals(o.x) && y.Equals(o.y);
	}

	public static bool operator ==(Vint2 v1, Vint2 v2)
	{
		// Compares fields directly, so both operands must be non-null or a NullReferenceException
		// is thrown.
		return (v1.x == v2.x) && (v1.y == v2.y);
	}
	
	public static bool operator !=(Vint2 v1, Vint2 v2)
	{
		return (v1.x != v2.x) || (v1.y != v2.y);
	}

	/// <summary>
	/// The scalar is truncated to int before multiplying, so a factor of 2.7 scales by 2.
	/// </summary>
	public static Vint2 operator *(Vint2 a, float d)
	{
		return new Vint2(a.x * (int)d, a.y * (int)d);
	}
	
	public static Vint2 operator *(float d, Vint2 a)
	{
		return new Vint2(a.x * (int)d, a.y * (int)d);
	}
	
	public static Vint2 operator -(Vint2 a, Vint2 b)
	{
		return new Vint2(a.x - b.x, a.y - b.y);
	}

	public static Vint2 operator -(Vint2 a)
	{
		return new Vint2(-a.x, -a.y);
	}

	public static Vint2 operator +(Vint2 a, Vint2 b)
	{
		return new Vint2(a.x + b.x, a.y + b.y);
	}

	/// <summary>
	/// Both the divisor truncation and the division are integer. A divisor between -1 and 1 becomes
	/// 0 and throws DivideByZeroException.
	/// </summary>
	public static Vint2 operator /(Vint2 a, float d)
	{
		return new Vint2(a.x / (int)d, a.y / (int)d);
	}
}
