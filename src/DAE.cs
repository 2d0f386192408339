/*
 * Loads a Collada file at run time into child meshes of this object, once the coroutine has
 * fetched each referenced diffuse texture. The coroutine indexes every element by id, then walks
 * the first visual scene with an accumulated matrix, or every geometry when there is no scene.
 * Each instanced primitive becomes one child with its own vertex list, fan-triangulated faces and
 * a material from the instance's binding. Vertices are turned into this object's axes by Axes, and
 * the running min and max of the child bounds give size and center. The texture dictionary must be
 * filled before the meshes are built, because Materiau reads from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Runtime Collada (.dae) loader. In Start it reads the nodes of objPath's visual scene (matrix,
/// translate, rotate, scale, instance_node) and each instanced mesh primitive (triangles, polylist,
/// polygons) into a child mesh with its bound material (diffuse colour or texture image), sets the
/// bounds size and center, lists the texture paths in strTextures, and when its object is the
/// importer's preview calls ImportGeneric.chargementFini. Z_UP files are turned to Y up; x is
/// mirrored (right- to left-handed axes).
/// </summary>
public class DAE : MonoBehaviour {
	public string objPath;
	public GameObject importGeneric;
	public bool MakeCollider;
	public bool SaveToProject;
	public Vector3 size, center;
	// Null until the file is loaded (ImportGeneric.initTexture tests it): not a serialized field.
	[NonSerialized]
	public string[] strTextures;

	/// <summary>
	/// Every element that carries an id, keyed without the '#'; a later duplicate id replaces the
	/// earlier one. All URL references (nodes, geometries, sources, materials, images) resolve
	/// through it using Url's output.
	/// </summary>
	private Dictionary<string, XmlElement> ids = new Dictionary<string, XmlElement>();
	/// <summary>
	/// Keyed by the full path from Image, so a file shared by several effects is loaded only once.
	/// </summary>
	private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
	private bool zUp;
	/// <summary>
	/// Running bounds over the child meshes, in this object's local space, since each child is
	/// added with no local offset.
	/// </summary>
	private Vector3 min, max;

	void Start(){
		// A copy of a model already loaded (import, model already in the scene) has its meshes.
		if (transform.childCount == 0) {
			StartCoroutine(charger());
		}
	}

	IEnumerator charger(){
		XmlDocument doc = new XmlDocument();
		doc.Load(objPath);
		foreach (XmlElement e in doc.GetElementsByTagName("*")) {
			if (e.HasAttribute("id")) ids[e.GetAttribute("id")] = e;
		}
		foreach (XmlElement e in doc.GetElementsByTagName("up_axis")) {
			// If the file holds several up_axis elements, the last one decides.
			zUp = e.InnerText.Trim() == "Z_UP";
		}
		foreach (XmlElement d in doc.GetElementsByTagName("diffuse")) {
			string p = Image(d);
			if (p == null || textures.ContainsKey(p)) continue;
			// Each load is awaited before the next starts; the guard above skips diffuses with no
			// image and paths already loaded.
			WWW www = new WWW("file://" + p);
			yield return www;
			textures[p] = www.texture;
			textures[p].name = Path.GetFileName(p);
		}
		strTextures = new List<string>(textures.Keys).ToArray();
		min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		// min starts at +MaxValue and max at -MaxValue, so the first mesh's bounds replace both;
		// with no child mesh both are ignored and size and center become zero.
		max = -min;
		XmlNodeList scenes = doc.GetElementsByTagName("visual_scene");
		if (scenes.Count > 0) {
			Noeud((XmlElement)scenes[0], Matrix4x4.identity);
		} else {
			foreach (XmlElement g in doc.GetElementsByTagName("geometry")) Geometrie(g, Matrix4x4.identity, null);
		}
		size = transform.childCount > 0 ? max - min : Vector3.zero;
		center = transform.childCount > 0 ? (min + max) * 0.5f : Vector3.zero;
		ImportGeneric ig = importGeneric.GetComponent<ImportGeneric>();
		// A copy made by scene loading loads itself; only the importer's preview reports back.
		if (ig.theGameObject == gameObject) {
			ig.chargementFini();
		}
	}

	// Transforms apply in document order to what follows them in the node.
	void Noeud(XmlElement n, Matrix4x4 m){
		foreach (XmlNode x in n.ChildNodes) {
			XmlElement e = x as XmlElement;
			if (e == null) continue;
			string nom = e.LocalName;
			// m is a local copy, so a transform listed after a child node does not reach it. m = m
			// * T post-multiplies, so a later transform in the list acts first on the points.
			if (nom == "node") Noeud(e, m);
			else if (nom == "instance_node") Noeud(ids[Url(e, "url")], m);
			else if (nom == "instance_geometry") Geometrie(ids[Url(e, "url")], m, e);
			else if (nom == "matrix" || nom == "translate" || nom == "scale" || nom == "rotate") m = m * Transformation(nom, Nombres(e.InnerText));
		}
	}

	static Matrix4x4 Transformation(string nom, float[] f){
		Matrix4x4 t = Matrix4x4.identity;
		// Collada lists a matrix row by row: i / 4 is the row and i % 4 the column, so f[3] lands
		// in m03, the x translation.
		if (nom == "matrix") for (int i = 0; i < 16; i++) t[i / 4, i % 4] = f[i];
		if (nom == "translate") { t.m03 = f[0]; t.m13 = f[1]; t.m23 = f[2]; }
		if (nom == "scale") { t.m00 = f[0]; t.m11 = f[1]; t.m22 = f[2]; }
		if (nom == "rotate") {
			Vector3 a = Vector3.Normalize(new Vector3(f[0], f[1], f[2]));
			// Converts degrees to radians, then builds the axis-angle rotation with u = 1 - cos.
			// The axis is normalised first so that a non-unit axis still gives a pure rotation.
			// For example, axis (0,0,1) at 90 degrees gives m01 = -1 and m10 = 1.
			float r = f[3] * Mathf.PI / 180f, c = Mathf.Cos(r), s = Mathf.Sin(r), u = 1 - c;
			t.m00 = u * a.x * a.x + c; t.m01 = u * a.x * a.y - s * a.z; t.m02 = u * a.x * a.z + s * a.y;
			t.m10 = u * a.x * a.y + s * a.z; t.m11 = u * a.y * a.y + c; t.m12 = u * a.y * a.z - s * a.x;
			t.m20 = u * a.x * a.z - s * a.y; t.m21 = u * a.y * a.z + s * a.x; t.m22 = u * a.z * a.z + c;
		}
		return t;
	}

	// One child object per primitive of the geometry's mesh.
	void Geometrie(XmlElement g, Matrix4x4 m, XmlElement instance){
		XmlElement mesh = Premier(g, "mesh");
		if (mesh == null) return;
		foreach (XmlNode x in mesh.ChildNodes) {
			XmlElement prim = x as XmlElement;
			if (prim == null || (prim.LocalName != "triangles" && prim.LocalName != "polylist" && prim.LocalName != "polygons")) continue;
			Dictionary<string, float[]> data = new Dictionary<string, float[]>();
			Dictionary<string, int> offset = new Dictionary<string, int>(), pas = new Dictionary<string, int>();
			int stride = 0;
			foreach (XmlElement inp in Enfants(prim, "input")) {
				int off = int.Parse(inp.GetAttribute("offset"));
				// stride is the number of indices per vertex in <p>, one more than the highest
				// offset. For example, VERTEX at 0, NORMAL at 1 and TEXCOORD at 2 give stride 3.
				stride = Math.Max(stride, off + 1);
				XmlElement src = ids[Url(inp, "source")];
				// VERTEX points at <vertices>, whose inputs share the vertex index.
				List<XmlElement> entrees = inp.GetAttribute("semantic") == "VERTEX" ? Enfants(src, "input") : new List<XmlElement> { inp };
				foreach (XmlElement e in entrees) {
					string sem = e.GetAttribute("semantic");
					// The first source found for a semantic wins, so a second TEXCOORD set is
					// ignored.
					if (data.ContainsKey(sem)) continue;
					// Premier searches all descendants, so it reaches the accessor and float_array
					// nested inside the source. The accessor stride is 3 for positions and 2 for
					// UVs.
					XmlElement source = ids[Url(e, "source")], acc = Premier(source, "accessor");
					data[sem] = Nombres(Premier(source, "float_array").InnerText);
					offset[sem] = off;
					pas[sem] = acc.HasAttribute("stride") ? int.Parse(acc.GetAttribute("stride")) : 1;
				}
			}
			List<int> idx = new List<int>(), nb = new List<int>();
			foreach (XmlElement p in Enfants(prim, "p")) {
				int[] v = Entiers(p.InnerText);
				idx.AddRange(v);
				// For polygons each <p> is one face, so its vertex count is its index count
				// divided by stride.
				if (prim.LocalName == "polygons") nb.Add(v.Length / stride);
			}
			if (prim.LocalName == "polylist") nb.AddRange(Entiers(Premier(prim, "vcount").InnerText));
			// Every triangle has 3 vertices; for example, 18 indices at stride 2 give 3 faces.
			if (prim.LocalName == "triangles") for (int i = 0; i < idx.Count / (3 * stride); i++) nb.Add(3);

			List<Vector3> pos = new List<Vector3>(), nor = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<int> tri = new List<int>();
			Dictionary<string, int> cle = new Dictionary<string, int>();
			// debut is the position in idx of the current face's first vertex; it advances by n *
			// stride after each face.
			int debut = 0;
			foreach (int n in nb) {
				int[] s = new int[n];
				for (int j = 0; j < n; j++) {
					int b = debut + j * stride;
					// The key joins the vertex's stride indices, e.g. "4/0/7". A repeated
					// combination reuses its vertex, while the same position with another normal
					// or UV gets a new one.
					string k = string.Join("/", idx.GetRange(b, stride).ConvertAll(i => i.ToString()).ToArray());
					if (!cle.TryGetValue(k, out s[j])) {
						s[j] = cle[k] = pos.Count;
						// Positions go through the node matrix, then Axes. Normals use
						// MultiplyVector, which drops translation, and are renormalised because
						// scaling changes their length. Missing UVs become (0,0).
						pos.Add(Axes(m.MultiplyPoint3x4(Lire(data, pas, "POSITION", idx[b + offset["POSITION"]]))));
						nor.Add(data.ContainsKey("NORMAL") ? Vector3.Normalize(Axes(m.MultiplyVector(Lire(data, pas, "NORMAL", idx[b + offset["NORMAL"]])))) : Vector3.zero);
						uv.Add(data.ContainsKey("TEXCOORD") ? (Vector2)Lire(data, pas, "TEXCOORD", idx[b + offset["TEXCOORD"]]) : new Vector2(0, 0));
					}
				}
				debut += n * stride;
				// Fan of triangles, wound the other way since x is mirrored.
				for (int j = 2; j < n; j++) {
					// A face of 4 vertices gives the triangles (s0,s2,s1) and (s0,s3,s2).
					tri.Add(s[0]); tri.Add(s[j]); tri.Add(s[j - 1]);
				}
			}
			// Without normals in the file, each vertex takes the mean of its faces' normals.
			if (!data.ContainsKey("NORMAL")) {
				for (int j = 0; j < tri.Count; j += 3) {
					// The cross product is left unnormalised, so larger faces weigh more in each
					// vertex's mean.
					Vector3 f = Vector3.Cross(pos[tri[j + 1]] - pos[tri[j]], pos[tri[j + 2]] - pos[tri[j]]);
					for (int q = 0; q < 3; q++) nor[tri[j + q]] += f;
				}
				for (int j = 0; j < nor.Count; j++) nor[j] = Vector3.Normalize(nor[j]);
			}

			// The child takes the geometry's name, or its id when it has none, so all primitives
			// of one geometry share a name.
			GameObject enfant = new GameObject(g.HasAttribute("name") ? g.GetAttribute("name") : g.GetAttribute("id"));
			enfant.transform.SetParent(transform, false);
			enfant.layer = gameObject.layer;
			Mesh me = enfant.AddComponent<MeshFilter>().mesh;
			me.vertices = pos.ToArray();
			me.normals = nor.ToArray();
			me.uv = uv.ToArray();
			me.triangles = tri.ToArray();
			me.RecalculateBounds();
			enfant.AddComponent<MeshRenderer>().materials = new Material[] { Materiau(prim.GetAttribute("material"), instance) };
			if (MakeCollider) enfant.AddComponent<MeshCollider>();
			min = Vector3.Min(min, me.bounds.min);
			max = Vector3.Max(max, me.bounds.max);
		}
	}

	// The primitive's material symbol is bound to a material by the instance's bind_material.
	Material Materiau(string symbole, XmlElement instance){
		string cible = symbole;
		if (instance != null) {
			foreach (XmlElement im in instance.GetElementsByTagName("instance_material")) {
				if (im.GetAttribute("symbol") == symbole) cible = Url(im, "target");
			}
		}
		Material mat = new Material(Shader.Find("Diffuse"));
		mat.name = cible;
		XmlElement def;
		// A target with no definition in the file leaves a plain Diffuse material named after that
		// target.
		if (!ids.TryGetValue(cible, out def)) return mat;
		// The effect is reached through the material's instance_effect, and the first diffuse
		// found anywhere inside it is used.
		XmlElement diffuse = Premier(ids[Url(Premier(def, "instance_effect"), "url")], "diffuse");
		if (diffuse == null) return mat;
		XmlElement couleur = Premier(diffuse, "color");
		if (couleur != null) {
			float[] f = Nombres(couleur.InnerText);
			// Alpha defaults to 1 when the colour lists only three components.
			mat.color = new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
		}
		string img = Image(diffuse);
		// charger loaded this texture under the same path, so the lookup finds it.
		if (img != null) mat.mainTexture = textures[img];
		return mat;
	}

	// Full path of a diffuse texture: sampler newparam -> surface newparam -> image -> init_from.
	string Image(XmlElement diffuse){
		XmlElement tex = Premier(diffuse, "texture");
		if (tex == null) return null;
		// Climbs to the enclosing effect, because the newparam sids are searched only within it.
		XmlNode effet = diffuse;
		while (effet.LocalName != "effect") effet = effet.ParentNode;
		string s = tex.GetAttribute("texture");
		// Each step replaces s with the param's source (sampler) or init_from (surface) until no
		// newparam has that sid; the remaining value is used as an image id. For example, sampler
		// "s1" leads to surface "surf", which leads to image "img".
		for (XmlElement np = Param(effet, s); np != null; np = Param(effet, s)) {
			s = (Premier(np, "source") ?? Premier(np, "init_from")).InnerText.Trim();
		}
		XmlElement image;
		if (!ids.TryGetValue(s, out image)) return null;
		s = Premier(image, "init_from").InnerText.Trim();
		// Relative paths are resolved from the .dae file's folder, with backslashes turned into
		// '/'; an absolute path survives Path.Combine unchanged.
		s = s.StartsWith("file:") ? new Uri(s).LocalPath : Uri.UnescapeDataString(s);
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(objPath), s.Replace('\\', '/')));
	}

	static XmlElement Param(XmlNode effet, string sid){
		foreach (XmlElement np in ((XmlElement)effet).GetElementsByTagName("newparam")) {
			if (np.GetAttribute("sid") == sid) return np;
		}
		return null;
	}

	static Vector3 Lire(Dictionary<string, float[]> data, Dictionary<string, int> pas, string sem, int i){
		float[] a = data[sem];
		int p = pas[sem];
		// Element i starts at i * p, and a stride of 2 (UVs) gives z = 0. For example, i = 3 with
		// p = 3 reads a[9], a[10] and a[11].
		return new Vector3(a[i * p], a[i * p + 1], p > 2 ? a[i * p + 2] : 0f);
	}

	Vector3 Axes(Vector3 v){
		// Z_UP maps (x, y, z) to (-x, z, -y), so (1, 2, 3) becomes (-1, 3, -2); otherwise only x
		// is negated.
		return zUp ? new Vector3(-v.x, v.z, -v.y) : new Vector3(-v.x, v.y, v.z);
	}

	static string Url(XmlElement e, string attribut){
		return e.GetAttribute(attribut).TrimStart('#');
	}

	/// <summary>
	/// Searches all descendants in document order, unlike Enfants, which keeps direct children
	/// only.
	/// </summary>
	static XmlElement Premier(XmlElement e, string nom){
		XmlNodeList l = e.GetElementsByTagName(nom);
		return l.Count > 0 ? (XmlElement)l[0] : null;
	}

	static List<XmlElement> Enfants(XmlElement e, string nom){
		List<XmlElement> l = new List<XmlElement>();
		foreach (XmlNode x in e.ChildNodes) {
			if (x is XmlElement && x.LocalName == nom) l.Add((XmlElement)x);
		}
		return l;
	}

	static float[] Nombres(string s){
		// A null separator splits on any whitespace, and the invariant culture reads '.' as the
		// decimal point whatever the system locale.
		return Array.ConvertAll(s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), x => float.Parse(x, CultureInfo.InvariantCulture));
	}

	static int[] Entiers(string s){
		return Array.ConvertAll(s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), int.Parse);
	}
}
