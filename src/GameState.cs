using System.Collections.Generic;

/// <summary>
/// What the scenes hand on to each other: the active user, the workbook, sheet and operation
/// being played, and the operations done on the current sheet.
/// </summary>
public class GameState {

	private static GameState instance;

	public int ActiveUserID;
	public string CurrentWorkbookCode;
	public string CurrentSheetCode;
	public int CurrentOperationNumber;
	public List<Operation> Operations = new List<Operation>();
	public int FailsOps;
	public readonly string SERVER_URL = "http://workbooks-server.example/cuadernos";

	public static GameState Instance {
		get {
			if (instance == null) {
				instance = new GameState();
				// The user saved as active, else the first slot.
				int saved = DBManager.ReadActiveUserBD();
				instance.ActiveUserID = saved > 0 ? saved : 1;
			}
			return instance;
		}
	}
}
