/*
 * Plays the workbook list, a workbook's sheet grid and the two viewers from scratch. Each test
 * installs workbooks, sets saved scores or completed operations, starts a scene and then reads
 * back what is shown, GameState and DBManager's stored scores and prizes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// My workbooks, a workbook's sheets, and the sheet and operation viewers, played as a player would.
public class WorkbookTests : GameTest {
	[Fact]
	public void MyWorkbooksListsInstalledWorkbooksWithProgressAndOpensOne() {
		Install("C00026", Streaming);
		Install("C00027", Server);
		Score("C00026001", 3);
		Player.Start("MyWorkbooks_scene");
		Player.Wait(1);

		WorkbookItem[] items = All<WorkbookItem>();
		// The titles are sorted before the compare, because the test does not depend on the order
		// the items are listed in.
		Assert.Equal(new[] { "Letras 1", "Números 1" }, items.Select(i => i.WorkbookTitle.text).OrderBy(t => t).ToArray());
		WorkbookItem numbers = items.Single(i => i.IdWorkbook == "C00026");
		Assert.Equal("MATEMATICAS", numbers.WorkbookArea.text);
		// Three stars out of the workbook's nine give a bar clipped at 0.333, checked to three
		// places.
		Assert.Equal(3f / 9f, numbers.clippedProgress.clipTopRight.y, 3);

		// The tap is aimed at the found item's own index among the clones.
		Player.Tap("WorkbookItem(Clone)", Array.IndexOf(items, numbers));
		Player.Wait(0.1f);
		Assert.Equal("C00026", GameState.Instance.CurrentWorkbookCode);
		Assert.Equal("Números 1", Text("WorkbookTitle"));
	}

	[Fact]
	public void SheetsShowTheirStarsUnlockPrizesByStarsAndOpenTheViewer() {
		Install("C00026", Streaming);
		Score("C00026001", 3);
		Score("C00026002", 2);
		Open("C00026001");
		Player.Start("SheetsWorkbook_scene");
		Player.Wait(2.5f);

		Thumbnail[] thumbs = All<Thumbnail>();
		Thumbnail second = thumbs.Single(t => t.idSheet == "C00026002");
		Assert.Equal("ge_estrella_fichas_sel", second.star2.spriteName);
		// A score of 2 lights the second star and leaves the third one plain.
		Assert.Equal("ge_estrella_fichas", second.star3.spriteName);
		// 5 of 9 stars unlock the first of the two prizes only.
		Assert.Single(DBManager.UnlockedPrizesForCurrentUser(0));
		Assert.Empty(DBManager.UnlockedPrizesForCurrentUser(2));
		Assert.Equal("Has desbloqueado un nuevo elemento para tu perfil", Text("Mensaje"));
		Assert.Equal(1, All<ItemPrize>().Count(p => p.prize.Unlocked));

		Player.Tap("Thumbnail(Clone)", Array.IndexOf(thumbs, second));
		Player.Wait(0.1f);
		Assert.Equal("C00026002", GameState.Instance.CurrentSheetCode);
		Assert.Equal("Toca el círculo", Text("SheetDescription"));
	}

	[Fact]
	public void ArrastreSheetCountsAWrongDropAndEndsInSuccessWithItsScoreSaved() {
		Install("C00026", Streaming);
		Open("C00026001");
		Player.Start("SheetViewer_scene");
		Player.Wait(1);
		Texture2D canvas = Player.Find("Lienzo").renderer.material.mainTexture as Texture2D;

		// The first drop at (850, 350) is the wrong place, so no success panel opens.
		Player.Drag("SlideItem(Clone)", 850, 350);
		Player.Wait(1);
		Assert.Null(Player.Find("SuccessPanel"));
		// The second drop is the right one. The earlier miss keeps the score at 2 stars instead of
		// 3.
		Player.Drag("SlideItem(Clone)", 600, 350);
		Player.Wait(2.5f);

		// The painter stays off on a sheet without paint tools: a drag leaves the canvas clear.
		Assert.DoesNotContain(canvas.GetPixels32(), c => c.a != 0);
		// Touches pass over the item shadows, which have no collider.
		Assert.DoesNotContain("NullReferenceException", log.ToString());

		Assert.Equal("Genial", Text("Message"));
		Assert.NotNull(Player.Find("Star2Anim"));
		Assert.Null(Player.Find("Star3Anim"));
		Assert.Equal(2, DBManager.ScoreForSheet("C00026001"));
	}

	[Fact]
	public void RightAnswerRecordsTheOperationAndTheSixthEndsTheSheet() {
		Install("C00026", Streaming);
		Open("C00026003");
		// Operations 1 to 5 are marked done beforehand, so solving operation 0 completes all six.
		for (int i = 1; i < 6; i++) {
			Operation done = new Operation();
			done.OperationID = i;
			done.Completed = true;
			GameState.Instance.Operations.Add(done);
		}
		GameState.Instance.CurrentOperationNumber = 0;
		Player.Start("OpViewer_scene");
		Player.Wait(0.5f);

		// 3 + 4: two operand boxes, then the answer's.
		Vector3 answer = Player.Find("NumberBox(Clone)", 2).transform.position;
		// The 7 is the sum of 3 + 4.
		Player.Drag("Numero7", answer.x, answer.y);
		Assert.Contains(GameState.Instance.Operations, op => op.OperationID == 0 && op.Completed);
		// The wait gives time for the sheet's end to show before the checks that follow.
		Player.Wait(4);

		Assert.Equal(6, All<tk2dSpriteAnimator>().Count(a => a.name == "AnimCheck(Clone)"));
		Assert.Equal("Perfecto", Text("Message"));
		Assert.Equal(3, DBManager.ScoreForSheet("C00026003"));
	}
}
