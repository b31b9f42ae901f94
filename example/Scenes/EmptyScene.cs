// Empty_scene: nothing; the game loads it before adding the next scene on top.
public static class EmptyScene {
	public static void Build() {
	}
}
