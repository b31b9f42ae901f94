/// <summary>
/// One score row, passed to DBManager.SaveRecordScore: user, workbook, sheet and stars.
/// </summary>
public class RecordScore {
	public int UserID;
	public string Workbook;
	public string Sheet;
	public int Stars;
}
