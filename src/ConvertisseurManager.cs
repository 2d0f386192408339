/*
 * Converts lengths between metres and feet, at 0.3048 m per foot, according to the shared unit
 * setting, which Awake sets to metric.
 */
using UnityEngine;

public class ConvertisseurManager : MonoBehaviour {

	public enum TypeUnitee
	{
		_Metrique = 0, _Pieds
	};

	public static TypeUnitee unitee;


	
	public void Awake()
	{
		unitee = TypeUnitee._Metrique;
	}
	
	
	//----------------------- convertisseur ----------------------
	public static float ToPieds(float val)
	{
		return val/0.3048f;
	}

	public static float ToMetre(float val)
	{
		return val*0.3048f;
	}

	/// <summary>
	/// Formats a metre value for display: in feet with one or two decimals, so 1 gives "3.28", and
	/// in metric the raw value with no rounding.
	/// </summary>
	public static string Get(float val,int precision=2)
	{

		if(unitee == TypeUnitee._Pieds)
		{
			if(precision == 1)
				return (ToPieds(val)).ToString("0.0");
			else
				return (ToPieds(val)).ToString("0.00");

		}
		else
		{
			return val.ToString();
		}
	}




	/// <summary>
	/// Converts input given in the chosen unit into metres; DeConvert goes back from metres.
	/// </summary>
	public static Vector3 Convert(Vector3 v)
	{
		if(unitee == TypeUnitee._Pieds)
		{
			return new Vector3(ToMetre(v.x),ToMetre(v.y),ToMetre(v.z));
		}
		
		return v;
	}

	public static float Convert(float v)
	{
		if(unitee == TypeUnitee._Pieds)
		{
			return ToMetre(v);
		}
		
		return v;
	}

	public static float DeConvert(float v)
	{
		if(unitee == TypeUnitee._Pieds)
		{
			return ToPieds(v);
		}
		
		return v;
	}

}
