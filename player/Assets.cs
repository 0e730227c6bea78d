using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	/// <summary>
	/// Placeholder art under the Resources paths the scripts load: blank sprites, textures and materials,
	/// clips with a length, and prefabs that hold just the named children the scripts look up.
	/// </summary>
	public static class Assets
	{
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, int> folders = new Dictionary<string, int> { { "crew badges", 6 } };

		public static void Install()
		{
			Resources.Loader = Load;
			Resources.AllLoader = (path, type) =>
			{
				int count;
				folders.TryGetValue(path, out count);
				Object[] all = new Object[count];
				for (int i = 0; i < count; i++) all[i] = Load(path + "/" + i, type);
				return all;
			};
			for (int n = 1; n <= 35; n++) { int car = n; Prefab("Masini/Masina_" + n, () => Car(car)); }
			for (int n = 0; n <= 10; n++)
			{
				int i = n;
				Prefab("Roti/roata_" + n, () => Mesh("roata_" + i));
				Prefab("CarParts/Eleron/Eleron" + n, () => Mesh("Eleron" + i));
				Prefab("CarParts/Vent/vent" + n, () => Mesh("vent" + i));
				Prefab("CarParts/Shark/shark_wing" + n, () => Mesh("shark_wing" + i));
			}
		}

		/// <summary>Registers the builder of a prefab; Resources.Load builds it once, as an asset.</summary>
		public static void Prefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		static Object Load(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Func<GameObject> build;
			if (prefabs.TryGetValue(path, out build) && (type == typeof(GameObject) || type == typeof(Object))) return Engine.Asset(build);
			if (type == typeof(Sprite)) return Sprite(name);
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(64, 64) { name = name };
			if (type == typeof(Material)) return Material(name);
			return null;
		}

		public static Sprite Sprite(string name) { return UnityEngine.Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)); }
		public static Material Material(string name) { return new Material(Shader.Find("Diffuse")) { name = name }; }
		public static AudioClip Sound(string name, float length = 1) { return new AudioClip(name, length); }

		/// <summary>An object with a renderer of that many blank materials.</summary>
		public static GameObject Mesh(string name, int materials = 1)
		{
			GameObject go = new GameObject(name);
			Material[] list = new Material[materials];
			for (int i = 0; i < materials; i++) list[i] = Material(name + "_" + i);
			go.AddComponent<MeshRenderer>().sharedMaterials = list;
			return go;
		}

		/// <summary>
		/// Masini/Masina_N: the body "car" first (two materials, a box collider, 4 m wide), the wheels
		/// "Wheel1" to "Wheel4", and the mounts "Eleron", "Ventilatie", "Shark_Wing", each with a holder of
		/// ten variants.
		/// </summary>
		static GameObject Car(int number)
		{
			GameObject car = new GameObject("Masina_" + number);
			GameObject body = Mesh("car", 2);
			body.transform.parent = car.transform;
			body.renderer.bounds = new Bounds(Vector3.zero, new Vector3(4, 1.3f, 1.8f));
			body.AddComponent<BoxCollider>().size = new Vector3(4, 1.3f, 1.8f);
			float[] x = { 1.3f, 1.3f, -1.3f, -1.3f }, z = { 0.8f, -0.8f, 0.8f, -0.8f };
			for (int i = 0; i < 4; i++) Build.Obj("Wheel" + (i + 1), car, x[i], 0.35f, z[i]);
			foreach (string mount in new[] { "Eleron", "Ventilatie", "Shark_Wing" })
			{
				GameObject holder = Build.Obj("Parts", Build.Obj(mount, car, 0, 1));
				for (int i = 1; i <= 10; i++) Mesh(mount + i).transform.parent = holder.transform;
			}
			return car;
		}
	}
}
