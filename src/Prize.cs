/*
 * Plain data holder for a workbook prize: its name, image path, workbook id, element type and
 * unlocked state.
 */
using UnityEngine;

public class Prize {

	string name;
	string path;
	string workbookID;
	
	tPrizeElementType elementType;
	bool unlocked;


	public Prize() {
		
	}


	public string Name {
		get { return this.name; }
		set { this.name = value; }
	}
	public string Path {
        get { return this.path; }
		set { this.path = value; }
    }

	public string WorkbookID {
        get { return this.workbookID; }
		set { this.workbookID = value; }
    }

	public tPrizeElementType PrizeElementType {
        get { return this.elementType; }
		set { this.elementType = value; }
    }
	
	/// <summary>
	/// Set by ItemPrize.unlockPrize; read to pick the sprite's opacity and to allow opening the
	/// prize.
	/// </summary>
	public bool Unlocked {
        get { return this.unlocked; }
		set { this.unlocked = value; }
    }
}
