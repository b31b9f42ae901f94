/*
 * Plays the example's scenes through Player and Host: starting, waiting simulated seconds, tapping
 * named objects, typing and pressing back. Each test then checks the scene's objects, the rows
 * DBManager saved and the files in the data folder. Most tests start from the intro through
 * ToMainMenu. The last one adds components by hand to an empty scene.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The intro, main menu, profile and user selection, and the small components, played through the
// example's scenes as a player would.
public class MenuTests : GameTest {
	// From the intro (which installs the profile parts) to the main menu.
	private static void ToMainMenu() {
		// 5.1 seconds, because the intro gives way to the menu between 4.9 and 5.1 seconds, as the
		// intro test checks.
		Player.Start();
		Player.Wait(5.1f);
	}

	private static string Texture(string name) {
		Texture2D t = Player.Find(name).GetComponent<tk2dSprite>().texture;
		// Null when the sprite has no texture, as with a placeholder set by name.
		return t == null ? null : t.name;
	}

	[Fact]
	public void IntroPlaysTheSeasonsAnimationAndReachesTheMainMenuAfterFiveSeconds() {
		DateTime now = DateTime.Now;
		// Christmas runs from 1 December to 6 January. The parasol applies after midnight starting
		// 21 June and before 15 September. Any other day is generic: for example, 10 July gives
		// inicio_generica_sombrilla and 3 March gives inicio_generica.
		string season = now.Month == 12 || (now.Month == 1 && now.Day < 7) ? "inicio_generica_navidad"
			: now > new DateTime(now.Year, 6, 21) && now < new DateTime(now.Year, 9, 15) ? "inicio_generica_sombrilla" : "inicio_generica";

		Player.Start();
		Player.Wait(4.9f);
		Assert.Equal(season, Player.Find("AnimacionInicio(Clone)").GetComponent<tk2dSpineSkeleton>().animationName);
		Assert.Null(Player.Find("BtnCuadernos"));
		// Before the menu appears, the profile parts and the backgrounds are already unpacked into
		// the data folder.
		Assert.True(File.Exists(Path.Combine(data, "Perfil", "pe_cara_01_menu.png")));
		Assert.True(File.Exists(Path.Combine(data, "Fondos", "fo_playa.png")));

		Player.Wait(0.2f);
		Assert.NotNull(Player.Find("BtnCuadernos"));
		Assert.Null(Player.Find("AnimacionInicio(Clone)"));
	}

	[Fact]
	public void MainMenuShowsTheActiveUsersAvatarAndAmbientAnimationAndBackQuits() {
		ToMainMenu();
		Player.Tap("BtnPerfil");
		Player.Wait(0.1f);
		// Back from the profile returns to the main menu, where the checks below run.
		Player.Back();
		Player.Wait(0.1f);

		Assert.Null(Player.Find("Avatar"));
		Assert.StartsWith("pe_cuerpo_blanco", Texture("Cuerpo"));
		Assert.StartsWith("pe_cara_01", Texture("Cara"));
		// No hair is chosen by default, so there is no Pelo object.
		Assert.Null(Player.Find("Pelo"));
		// Only one of the ambient animations needs to be present, whichever was picked.
		Assert.Contains(new[] { "Tren(Clone)", "Barco(Clone)", "Pez(Clone)", "Submarino(Clone)" }, n => Player.Find(n) != null);

		// Back on the main menu quits the application.
		Player.Back();
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void ShopOpensOnlyWhenTheUnderlineAnimationEnds() {
		ToMainMenu();
		Player.Tap("BtnTienda");
		// The tap first plays the underline while the menu is still up. The shop loads once the
		// animation ends, within 0.6 seconds.
		Assert.NotNull(Player.Find("AnimSubrayado"));
		Assert.NotNull(Player.Find("BtnTienda"));

		Player.Wait(0.6f);
		Assert.Null(Player.Find("BtnTienda"));
		Assert.NotNull(Player.Find("Tab1"));
	}

	[Fact]
	public void ProfileSavesNameAgeAndChosenPartAndATapOutsideClosesThePanel() {
		ToMainMenu();
		Player.Tap("BtnPerfil");
		Player.Wait(1.1f);
		// No workbook yet: no stars to earn, the bar shows none.
		Assert.Equal(0f, Player.Find("ProgressBar").GetComponent<tk2dUIProgressBar>().Value);

		Player.Type("BoxName", "Ana");
		Player.Tap("BtnMas");
		Assert.Equal("7", Text("Age"));

		Player.Tap("OpPelo");
		Player.Wait(0.5f);
		// Choosing a part category hides DatosPerfil while the parts panel is open.
		Assert.Null(Player.Find("DatosPerfil"));
		AvatarComponent part = Player.Find("AvatarComponent(Clone)", 1).GetComponent<AvatarComponent>();
		// No part at index 2, so only indices 0 and 1 are listed.
		Assert.Null(Player.Find("AvatarComponent(Clone)", 2));
		Player.Tap("AvatarComponent(Clone)", 1);
		Player.Wait(0.1f);

		UserInfo user = DBManager.ReadUserInfo(1);
		Assert.Equal("Ana", user.Name);
		Assert.Equal(7, user.Age);
		// The saved path is stored relative to the data folder.
		Assert.Equal(part.ComponentPath.Replace(data, ""), user.AvatarHair);
		Assert.StartsWith(Path.GetFileNameWithoutExtension(part.ComponentPath), Texture("Pelo"));

		// This screen point lies outside the parts panel, so the tap closes the panel.
		Player.Tap(230, 420);
		Player.Wait(0.5f);
		Assert.Null(Player.Find("AvatarComponent(Clone)"));
		Assert.NotNull(Player.Find("DatosPerfil"));
		// The touch test gives a collider only to a part that lacks one.
		Assert.Single(Player.Find("PanelComponentes").GetComponents<BoxCollider>());
	}

	[Fact]
	public void EmptyAccessoryClearsEveryAccessory() {
		ToMainMenu();
		Player.Tap("BtnPerfil");
		Player.Wait(1.1f);
		Player.Tap("OpAccesorios");
		Player.Wait(0.5f);
		// Parts 1 to 3 fill the three accessory slots.
		for (int i = 1; i <= 3; i++)
			Player.Tap("AvatarComponent(Clone)", i);
		Player.Wait(0.1f);
		Assert.NotNull(Player.Find("Accesorio1"));
		Assert.NotNull(Player.Find("Accesorio3"));

		// Part 0 is the empty accessory.
		Player.Tap("AvatarComponent(Clone)", 0);
		Player.Wait(0.1f);
		UserInfo user = DBManager.ReadUserInfo(1);
		// The joined string is empty only if each item is empty or null.
		Assert.Equal("", user.AvatarItem1 + user.AvatarItem2 + user.AvatarItem3);
		Assert.Null(Player.Find("Accesorio1"));
		Assert.Null(Player.Find("Accesorio3"));
	}

	[Fact]
	public void UserSelectionCreatesDefaultUsersAndATappedSlotBecomesTheActiveUser() {
		ToMainMenu();
		Player.Tap("BtnPerfil");
		Player.Wait(0.1f);
		Player.Tap("BtnUsuarios");
		Player.Wait(0.1f);

		for (int n = 1; n <= 4; n++)
			Assert.Equal("Usuario" + n, Text("TextMesh" + n));
		Assert.StartsWith("pe_cara_01", Texture("CaraSlot3"));

		Player.Tap("Box3");
		Player.Wait(0.1f);
		// The tapped slot is stored as the active user.
		Assert.Equal(3, DBManager.ReadActiveUserBD());
		// The profile's name box now shows the chosen user's name.
		Assert.Equal("Usuario3", Text("BoxName1"));
	}

	[Fact]
	public void SmallComponentsWorkFromTheirStart() {
		// An empty scene lets the components be added by hand and run from their Start.
		Player.Start("Empty_scene");
		GameObject go = Kit.Obj("Piezas");
		go.AddComponent<MeshRenderer>();
		touchControl touch = go.AddComponent<touchControl>();
		circularProgress circle = go.AddComponent<circularProgress>();
		go.AddComponent<FreeMemory>();
		Directory.CreateDirectory(data + "/C00001");
		// An empty bundle file is enough for the load to start and be logged.
		File.WriteAllBytes(data + "/C00001/C00001001.assetbundle", new byte[0]);
		SheetLoader loader = go.AddComponent<SheetLoader>();
		loader.sheetCode = "/C00001/C00001001";
		Player.Wait(0.1f);
		Assert.Contains("Loading asset from  file://" + data + "/C00001/C00001001.assetbundle", log.ToString());
		// The bundle is read once its request is done.
		Assert.NotNull(typeof(SheetLoader).GetField("sheeetBundle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(loader));
		Assert.Equal(0f, go.renderer.material.GetFloat("_ClippingAngle"));
		circle.currentValue = 0.5f;
		circle.UpdateProgress();
		// Progress 0.5 gives π, so the angle is currentValue × 2π: 0.5 × 2π = π.
		Assert.Equal(Mathf.PI, go.renderer.material.GetFloat("_ClippingAngle"), 4);

		Input.SetTouch(new Vector2(100, 100), TouchPhase.Began);
		Host.Frame();
		Input.SetTouch(new Vector2(151.2f, 100), TouchPhase.Moved);
		Host.Frame();
		// The expected 0.05 equals 51.2 / 1024.
		Assert.Equal(0.05f, touch.slideMagnitudeX, 4);
		Input.SetTouch(new Vector2(151.2f, 100), TouchPhase.Ended);
		Host.Frame();
		// Ending the touch resets the slide to 0.
		Assert.Equal(0f, touch.slideMagnitudeX);
	}
}
