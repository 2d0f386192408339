using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Runtime Wavefront .obj loader. In Start it reads objPath and its .mtl files (Kd colour, map_Kd
/// texture) into one child mesh per group and material, sets size, lists the textures in
/// strTextures and in gaotmpT's TmpTexture, and when its object is the importer's preview calls
/// ImportGeneric.chargementFini. Positions are mirrored on x (right- to left-handed axes).
/// </summary>
public class OBJ : MonoBehaviour {
	public string objPath;
	public GameObject gaotmpT;
	public bool MakeCollider;
	public bool SaveToProject;
	public GameObject importGeneric;
	public Vector3 size;
	// Null until the file is loaded (ImportGeneric.initTexture tests it): not a serialized field.
	[NonSerialized]
	public string[] strTextures;

	void Start(){
		// A copy of a model already loaded (import, model already in the scene) has its meshes.
		if (transform.childCount == 0) {
			StartCoroutine(charger());
		}
	}

	IEnumerator charger(){
		string dossier = Path.GetDirectoryName(objPath);
		string[] lignes = File.ReadAllLines(objPath);
		Dictionary<string, Color> couleurs = new Dictionary<string, Color>();
		Dictionary<string, string> images = new Dictionary<string, string>();
		foreach (string l in lignes) {
			string[] t = Decouper(l);
			if (t.Length < 2 || t[0] != "mtllib") continue;
			string fichier = Path.Combine(dossier, l.Trim().Substring(6).Trim());
			if (!File.Exists(fichier)) continue;
			string nom = string.Empty;
			foreach (string lm in File.ReadAllLines(fichier)) {
				string[] u = Decouper(lm);
				if (u.Length < 2) continue;
				if (u[0] == "newmtl") nom = u[1];
				if (u[0] == "Kd") couleurs[nom] = new Color(F(u[1]), F(u[2]), F(u[3]));
				// Options such as "-s 1 1 1" come before the file name, which is the last word.
				if (u[0] == "map_Kd") images[nom] = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fichier), u[u.Length - 1].Replace('\\', '/')));
			}
		}
		Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		foreach (string p in images.Values) {
			if (textures.ContainsKey(p)) continue;
			WWW www = new WWW("file://" + p);
			yield return www;
			textures[p] = www.texture;
			textures[p].name = Path.GetFileName(p);
		}
		List<string> liste = new List<string>(textures.Keys);
		// The callers strip "file://" to get the path back.
		strTextures = liste.ConvertAll(p => "file://" + p).ToArray();
		gaotmpT.GetComponent<TmpTexture>().texName = liste;

		List<Vector3> v = new List<Vector3>(), vn = new List<Vector3>();
		List<Vector2> vt = new List<Vector2>();
		List<Vector3> pos = new List<Vector3>(), nor = new List<Vector3>(), calc = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> tri = new List<int>();
		Dictionary<string, int> cle = new Dictionary<string, int>();
		string groupe = Path.GetFileNameWithoutExtension(objPath), matiere = string.Empty;
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;

		// One vertex per distinct "v/vt/vn" corner of the current part.
		int Sommet(string s){
			int k;
			if (cle.TryGetValue(s, out k)) return k;
			string[] i = s.Split('/');
			pos.Add(Miroir(v[Index(i[0], v.Count)]));
			uv.Add(i.Length > 1 && i[1] != "" ? vt[Index(i[1], vt.Count)] : new Vector2(0, 0));
			nor.Add(i.Length > 2 && i[2] != "" ? Miroir(vn[Index(i[2], vn.Count)]) : Vector3.zero);
			calc.Add(Vector3.zero);
			cle[s] = pos.Count - 1;
			return pos.Count - 1;
		}
		// Turns the faces read so far into a child object and starts a new part.
		void Finir(){
			if (tri.Count == 0) return;
			GameObject enfant = new GameObject(groupe);
			enfant.transform.SetParent(transform, false);
			enfant.layer = gameObject.layer;
			Mesh m = enfant.AddComponent<MeshFilter>().mesh;
			// Corners without a normal in the file take the mean of their faces' normals.
			for (int i = 0; i < nor.Count; i++) {
				if (nor[i] == Vector3.zero) nor[i] = Vector3.Normalize(calc[i]);
			}
			m.vertices = pos.ToArray();
			m.normals = nor.ToArray();
			m.uv = uv.ToArray();
			m.triangles = tri.ToArray();
			m.RecalculateBounds();
			Material mat = new Material(Shader.Find("Diffuse"));
			mat.name = matiere;
			Color c;
			if (couleurs.TryGetValue(matiere, out c)) mat.color = c;
			string img;
			if (images.TryGetValue(matiere, out img)) mat.mainTexture = textures[img];
			enfant.AddComponent<MeshRenderer>().materials = new Material[] { mat };
			if (MakeCollider) enfant.AddComponent<MeshCollider>();
			min = Vector3.Min(min, m.bounds.min);
			max = Vector3.Max(max, m.bounds.max);
			pos.Clear(); nor.Clear(); calc.Clear(); uv.Clear(); tri.Clear(); cle.Clear();
		}

		foreach (string l in lignes) {
			string[] t = Decouper(l);
			if (t.Length < 2) continue;
			switch (t[0]) {
			case "v": v.Add(new Vector3(F(t[1]), F(t[2]), F(t[3]))); break;
			case "vn": vn.Add(new Vector3(F(t[1]), F(t[2]), F(t[3]))); break;
			case "vt": vt.Add(new Vector2(F(t[1]), F(t[2]))); break;
			case "o":
			case "g": Finir(); groupe = t[1]; break;
			case "usemtl": Finir(); matiere = t[1]; break;
			case "f":
				int[] s = new int[t.Length - 1];
				for (int i = 0; i < s.Length; i++) s[i] = Sommet(t[i + 1]);
				// Fan of triangles, wound the other way since x is mirrored.
				for (int i = 2; i < s.Length; i++) {
					tri.Add(s[0]); tri.Add(s[i]); tri.Add(s[i - 1]);
					Vector3 n = Vector3.Cross(pos[s[i]] - pos[s[0]], pos[s[i - 1]] - pos[s[0]]);
					calc[s[0]] += n; calc[s[i]] += n; calc[s[i - 1]] += n;
				}
				break;
			}
		}
		Finir();
		size = transform.childCount > 0 ? max - min : Vector3.zero;
		ImportGeneric ig = importGeneric.GetComponent<ImportGeneric>();
		// A copy made by scene loading loads itself; only the importer's preview reports back.
		if (ig.theGameObject == gameObject) {
			ig.chargementFini();
		}
	}

	static string[] Decouper(string l){
		return l.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
	}

	static float F(string s){
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// 1-based index, or negative from the end of the list.
	static int Index(string s, int nb){
		int i = int.Parse(s);
		return i > 0 ? i - 1 : nb + i;
	}

	static Vector3 Miroir(Vector3 a){
		return new Vector3(-a.x, a.y, a.z);
	}
}
