/// <summary>
/// One operation of a sheet, held in GameState.Operations with its completion flag.
/// </summary>
public class Operation {
	public int OperationID;
	public bool Completed;
}
