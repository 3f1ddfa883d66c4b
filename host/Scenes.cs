// Stand-in for the Unity scenes: each builder creates the objects, components and field values that
// the game's code reaches by name, tag, field or prefab. Art is blank.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string AnalyticsTest = "FlurryAnalyticsTest";
	
	public static void Register()
	{
		Engine.RegisterScene("Loader", Loader);
		foreach(string scene in new string[]{"Edu-Scene-full", "MapArea02", "MapArea03", "Reading01", "Reading02", "Reading03"})
			Engine.RegisterScene(scene, Game);
		Engine.RegisterScene("dataTest", DataTestScene);
		Engine.RegisterScene("dataTestELA", DataTestELA);
		Engine.RegisterScene(AnalyticsTest, AnalyticsTestScene);
	}
	
	// Building blocks
	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.layer = parent.gameObject.layer;
		}
		go.SetActive(active);
		return go;
	}
	
	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}
	
	public static UISprite Sprite(string name, Transform parent)
	{
		return Make(name, parent).AddComponent<UISprite>();
	}
	
	/// <summary>
	/// An NGUI button: a collider to tap and a UIButton.
	/// </summary>
	public static GameObject Button(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		return go;
	}
	
	public static GameObject ClickButton(string name, Transform parent, ClickType clickType)
	{
		GameObject go = Button(name, parent);
		go.AddComponent<GUIClickEventReceiver>().clickType = clickType;
		return go;
	}
	
	/// <summary>
	/// A button the scene wires to a method by name, through NGUI's button message.
	/// </summary>
	public static GameObject MessageButton(string name, Transform parent, GameObject target, string method)
	{
		GameObject go = Button(name, parent);
		Message(go, target, method);
		return go;
	}
	
	/// <summary>
	/// NGUI's button message on a button: a tap calls target's method by name.
	/// </summary>
	public static void Message(GameObject button, GameObject target, string method)
	{
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = method;
	}
	
	public static Animation Anim(GameObject go, params string[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach(string clip in clips)
			anim.AddClip(new AnimationClip{name = clip}, clip);
		return anim;
	}
	
	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
	
	public static Renderer Art(GameObject go)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		renderer.material = new Material();
		return renderer;
	}
	
	// Scene 0: the loader opens the saved map section's scene.
	static void Loader()
	{
		Loader loader = Make("Loader").AddComponent<Loader>();
		GameObject loadingMath = Make("Loading Math", loader.transform, false);
		GameObject loadingReading = Make("Loading Reading", loader.transform, false);
		loader.LoadAnimations = new Transform[]{loadingMath.transform, loadingReading.transform};
		Make("StaticVersion").AddComponent<StaticVersion>().gameVersion = Host.GameVersion;
		Make("FlurryAnalytics").AddComponent<FlurryAnalyticsListener>();
		Make("MemoryManager").AddComponent<MemoryManager>();
	}
	
	// The lesson test screens
	static void DataTestScene()
	{
		// LessonData starts first: the questions load their pictures through it.
		LessonRunner(Make("GUI").transform);
		GameObject root = Make("DataTest");
		DataTest test = root.AddComponent<DataTest>();
		test.lessonId = "K.CC.1";
		test.level = 1;
		test.table = Make("Table", root.transform);
		test.baseSprite = Make("BaseSprite", root.transform).transform;
		test.textArea = Label("TextArea", root.transform);
		test.prompt = Label("Prompt", root.transform);
		test.basetexture = Make("BaseTexture", test.table.transform);
		test.basetexture.tag = "Cleanup";
		test.basetexture.AddComponent<UITexture>();
		Art(test.basetexture);
		List<Transform> dogs = new List<Transform>();
		for(int i = 0; i < 5; i++)
			dogs.Add(AnswerAnimal(Make("Dog" + i, root.transform)).transform);
		test.dogs = dogs.ToArray();
		Make("Camera").AddComponent<Camera>();
		Make("AudioManager").AddComponent<AudioManager>();
	}
	
	static void DataTestELA()
	{
		GameObject root = Make("DataTestELA");
		List<string> lessons = new List<string>();
		foreach(Dictionary<string, string> row in DataParser.ReadRes("PlayerR").Values)
			lessons.Add(row["ID"]);
		ELADataTest test = root.AddComponent<ELADataTest>();
		test.lessonID = string.Join(",", lessons);
		LessonRunner(root.transform);
		Make("Camera").AddComponent<Camera>();
		Make("AudioManager").AddComponent<AudioManager>();
	}
	
	static void AnalyticsTestScene()
	{
		Make("FlurryAnalyticsTest").AddComponent<FlurryAnalyticsTest>();
	}
	
	/// <summary>
	/// An answer animal as DataTest and LessonData fill it: a label, an image layer and the bubble.
	/// </summary>
	public static GameObject AnswerAnimal(GameObject animal)
	{
		Make("Label", animal.transform).AddComponent<TextMesh>();
		Art(Make("Image_layer", animal.transform));
		Art(Make("Bubble_layer", animal.transform));
		return animal;
	}
}
