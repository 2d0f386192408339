/*
 * Loads one column of a semicolon-separated text asset into a static key-to-text dictionary and
 * serves lookups through the static get. The language enum values double as column indexes, so
 * column 0 holds the keys and _Francais reads column 1. Switching language takes two calls.
 * ChangeLangue only updates the menu bar. ChangeCurrentLangue stores the language, rebuilds the
 * dictionary and calls ReInit on every MyLocalization under the canvas.
 */
using UnityEngine;
using System.Collections.Generic;

public class LangueManager : MonoBehaviour {
	public TextAsset fichierCSV;
	static Dictionary<string,int> cq;
	public static int current = (int)TypeLangue._Francais;

	public enum TypeLangue
	{
		_Francais=1,
		_Anglais=2,
		
		_Chinois=3,
		_Japonais=4,
		_Espagnol=5,
		_Russe=6,
		_Neerlandais=7,

	}
	public TypeLangue currentLangue=TypeLangue._Francais;
	public MenuBarController menuBar;
	public GameObject canvasGao;

	public static Dictionary<string, string> dico = null;
	// Use this for initialization
	void Awake () {
		dico = new Dictionary<string, string>();

				init ();
	}

	public void init()
	{
		dico.Clear ();
		string[] lesLignes = fichierCSV.text.Split ('\n');

		// The loop stops one short of the last split piece, so text after the final newline is
		// never read. A file that ends with a newline therefore loses no line.
		for (int i = 0; i < lesLignes.Length-1; i++) 
		{
			string[] colonnes = lesLignes [i].Split (';');
			string key = colonnes [0];
			// A line with fewer columns than the current language index (a blank line too) is
			// skipped, so its key shows itself; a repeated key keeps its last line.
			if (colonnes.Length <= (int)currentLangue)
				continue;
			string val = colonnes [(int)currentLangue] ;
			dico [key] = val;
		}
	}

	/// <summary>
	/// Before Awake has built the dictionary this returns an empty string. When the key is missing
	/// it logs a warning and returns the key itself.
	/// </summary>
	public static string get(string key)
	{
		if (dico == null)
			return string.Empty;

		if (dico.ContainsKey (key)) 
		{
			return dico [key];
		}
		else 
		{
			Debug.LogWarning ("==>  traduction manquante avec key : "+key);
			return key;
		}

	}
	/// <summary>
	/// Only switches the menu bar; the dictionary reloads through ChangeCurrentLangue.
	/// </summary>
	public void ChangeLangue(TypeLangue type)
	{
		// This compares against currentLangue, which only ChangeCurrentLangue assigns. Calling
		// ChangeLangue alone therefore never moves that field, and the same request keeps passing
		// this check.
		if (currentLangue == type)
			return;
		switch (type) 
		{
		case TypeLangue._Francais:
			menuBar.ChangerLangueFrancais ();
		break;
		case TypeLangue._Anglais:
			menuBar.ChangerLangueAnglais ();
		break;
		case TypeLangue._Chinois:
			menuBar.ChangerLangueChinois ();
		break;
		case TypeLangue._Japonais:
			menuBar.ChangerLangueJaponais ();
		break;
		case TypeLangue._Espagnol:
			menuBar.ChangerLangueEspagnol ();
		break;
		case TypeLangue._Russe:
			menuBar.ChangerLangueRusse ();
		break;
		case TypeLangue._Neerlandais:
			menuBar.ChangerLangueNeerlandais ();
		break;
		default:
			menuBar.ChangerLangueAnglais ();
		break;	
		}

	}


	public void ChangeCurrentLangue(TypeLangue type)
	{
		currentLangue = type;
		current = ( int )type;
		init ();
		MyLocalization[] textTraduction = canvasGao.GetComponentsInChildren<	MyLocalization> ();
		foreach (MyLocalization item in textTraduction) 
		{
			item.ReInit ();
		}
	}

	/// <summary>
	/// Maps an external numeric code to a language, for example 10 gives _Chinois and 0 gives
	/// _Anglais. Any code without a case falls back to _Anglais, and _Espagnol is never returned.
	/// </summary>
	public TypeLangue getType(int typ)
	{
		switch (typ) 
		{
		case 0://en
				return TypeLangue._Anglais;
		case 1://fr
			return TypeLangue._Francais;
		case 3:
			return TypeLangue._Neerlandais;
		case 10:
			return TypeLangue._Chinois;
		case 13:
			return TypeLangue._Japonais;
		case 9:
			return TypeLangue._Russe;
			
			
		default:
			return TypeLangue._Anglais;
		}
	}

	/// <summary>
	/// Any unlisted name falls back to _Anglais, including "Espagnol", which has no case.
	/// </summary>
	public TypeLangue getType(string nom)
	{
		switch (nom) 
		{
		case "Francais":
			return TypeLangue._Francais;
		case "Anglais":
			return TypeLangue._Anglais;
		case "Chinois":
			return TypeLangue._Chinois;
		case "Japonais":
			return TypeLangue._Japonais;
		case "Russe":
			return TypeLangue._Russe;
		case "Neerlandais":
			return TypeLangue._Neerlandais;
		
		default :
			return TypeLangue._Anglais;
		}
	}
}
