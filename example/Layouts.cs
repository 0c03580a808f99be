using UnityEngine;

// Every scene the code loads, each built in code with blank placeholder art.
public static class Layouts
{
	public static void RegisterAll()
	{
		Engine.RegisterScene("Logo", LogoScene.Make);
		Engine.RegisterScene("MainMenu", MainMenuScene.Make);
		LevelScenes.Register();
	}
}
