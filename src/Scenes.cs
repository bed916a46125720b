// the scene names, loaded with Application.LoadLevel(Scenes.X.ToString())
public enum Scenes
{
	SceneMain,
	SceneJungle
}
