using UnityEngine;

// Intro_scene: Starter installs the base content, introController plays the intro animation (a template
// it copies) and goes on to the main menu.
public static class IntroScene {
	public static void Build() {
		GameObject intro = Kit.Obj("Intro");
		intro.AddComponent<Starter>();
		introController c = intro.AddComponent<introController>();
		c.animationIntro = Kit.Prefab(Kit.Spine("AnimacionInicio", "inicio_generica", 512, 384, 0));
	}
}
