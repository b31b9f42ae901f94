/// <summary>
/// The area a workbook belongs to, read from the "Nivel" key of its plist.
/// </summary>
public enum WorkbookArea {
	INFANTIL,
	MATEMATICAS,
	LENGUA,
	CIENCIAS,
	MATEMATICAS2,
	LENGUA2,
	CIENCIAS2,
	VACACIONES,
	VACACIONES2,
	VACACIONES3,
	INGLES,
	INGLES1,
	INGLES2,
	INGLES3
}
