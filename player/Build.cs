using System;
using UnityEngine;

namespace Player
{
	/// <summary>What a scene builder uses to make the objects the scripts look up, as the editor would.</summary>
	public static class Build
	{
		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
		{
			return Obj(name, parent, x, y).AddComponent<T>();
		}

		public static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

		/// <summary>
		/// The interface camera of the dealer and the garage, orthographic in NGUI units (666 high), with Anchor and
		/// CheckMouseOffset, whose anchors bound the view's area (the right one is each screen's own).
		/// </summary>
		public static CheckMouseOffset InterfaceCamera()
		{
			GameObject uiCamera = Obj("Camera", Obj("UI Root"));
			Camera camera = uiCamera.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 333;
			CheckMouseOffset offset = uiCamera.AddComponent<CheckMouseOffset>();
			offset.upAnchor = Obj("UpAnchor", uiCamera, 0, 222).transform;
			offset.downAnchor = Obj("DownAnchor", uiCamera, 0, -222).transform;
			offset.leftAnchor = Obj("LeftAnchor", uiCamera, -296).transform;
			Obj("Anchor", uiCamera, 592, 333).AddComponent<Anchor>();
			return offset;
		}

		public static UILabel Label(string name, GameObject parent, string text = "")
		{
			UILabel label = Add<UILabel>(name, parent);
			label.text = text;
			return label;
		}

		/// <summary>An NGUI button whose click calls that method of the target, with its label child.</summary>
		public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, string text = null)
		{
			UIButton button = Add<UIButton>(name, parent);
			button.gameObject.AddComponent<BoxCollider>();
			if (target != null) button.onClick.Add(new EventDelegate(target, method));
			if (text != null) Label("Label", button.gameObject, text);
			return button;
		}

		public static UI2DSprite Sprite(string name, GameObject parent, string spriteName = null)
		{
			UI2DSprite sprite = Add<UI2DSprite>(name, parent);
			if (spriteName != null) sprite.sprite2D = Assets.Sprite(spriteName);
			return sprite;
		}

		public static AudioSource Audio(GameObject go)
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			return source;
		}

		/// <summary>A clip whose events call those methods at those times.</summary>
		public static AnimationClip Clip(string name, float length, params object[] timesAndMethods)
		{
			AnimationClip clip = new AnimationClip(name, length);
			for (int i = 0; i + 1 < timesAndMethods.Length; i += 2)
				clip.AddEvent(new AnimationEvent { time = Convert.ToSingle(timesAndMethods[i]), functionName = (string)timesAndMethods[i + 1] });
			return clip;
		}

		public static Animation Animation(GameObject go, params AnimationClip[] clips)
		{
			Animation animation = go.AddComponent<Animation>();
			animation.playAutomatically = false;
			foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
			return animation;
		}

		/// <summary>The PopUp (inactive until shown) that calls back the scripts object: bg, bg2 (child 1, whose height the OK button takes), message, Yes, No, Later.</summary>
		public static PopUp PopUp(GameObject parent, GameObject scripts)
		{
			GameObject go = Obj("PopUp", parent);
			PopUp popUp = go.AddComponent<PopUp>();
			Audio(go);
			popUp.scripts = scripts;
			popUp.onShow = Assets.Sound("popup", 0.5f);
			popUp.click = Assets.Sound("click", 0.2f);
			popUp.bg = Sprite("bg", go, "popup bg").gameObject;
			popUp.bg2 = Sprite("bg2", go, "popup bg2").gameObject;
			popUp.bg2.transform.localPosition = new Vector3(0, -122);
			popUp.messageLabel = Label("Message", go);
			popUp.yesButton = Button("Yes", go, popUp, "YesButton", "OK").transform;
			popUp.noButton = Button("No", go, popUp, "NoButton", "NO").transform;
			popUp.laterButton = Button("Later", go, popUp, "LaterButton", "LATER").transform;
			go.SetActive(false);
			return popUp;
		}
	}
}
