/*
 * Tutorial step row. Its position and size fields are "x,y" strings and its section fields are
 * short words. The getter methods turn these into Point2D values and panel names.
 */
using solvoLix.Definition.Type;

[System.Serializable]
public class ZZData_Tutorial {

	public int tutorialID;
	public string section;
	public int sectionCount;
	public string dialogTitle;
	public string dialogDesc;
	public string dialogPosition;
	public string ghostType;
	public string highlight1Section;
	public string highlight1Size;
	public string highlight1Position;
	public string highlight2Section;
	public string highlight2Size;
	public string highlight2Position;
	public string buttonType;
	public string buttonFunc;
	public string pointerType;
	
	public Point2D GetDialogPosition()
	{
		// Expects "x,y" integers, so "120,-40" gives Point2D(120, -40). Null text, a missing comma
		// or a non-numeric part throws.
		string[] temp = dialogPosition.Split(',');
		return new Point2D(int.Parse(temp[0]),int.Parse(temp[1]));

	}	
	
	public string GetHighlight1Section()
	{
		// "Panel - Center" is returned for a null or unrecognized section word.
		string section = "Panel - Center";

		// Only the lower-case words top, center and bottom match.
		switch(highlight1Section)
		{
			case "top":  section = "Panel - Top"; break;
			case "center":  section = "Panel - Center"; break;
			case "bottom":  section = "Panel - Bottom"; break;
			default: break;
		}

		return section;

	}
	
	public Point2D GetHighlight1Size()
	{
		
		// Uses the same "x,y" parsing and failure cases as GetDialogPosition.
		string[] temp = highlight1Size.Split(',');
		return new Point2D(int.Parse(temp[0]),int.Parse(temp[1]));
	}
	
	public Point2D GetHighlight1Position()
	{
		// Uses the same "x,y" parsing as GetDialogPosition.
		string[] temp = highlight1Position.Split(',');
		return new Point2D(int.Parse(temp[0]),int.Parse(temp[1]));
	}


	
	/// <summary>
	/// Mirrors GetHighlight1Section for the second highlight.
	/// </summary>
	public string GetHighlight2Section()
	{
		string section = "Panel - Center";
		
		switch(highlight2Section)
		{
		case "top":  section = "Panel - Top"; break;
		case "center":  section = "Panel - Center"; break;
		case "bottom":  section = "Panel - Bottom"; break;
		default: break;
		}
		
		return section;
		
	}
	
	public Point2D GetHighlight2Size()
	{
		
		// Uses the same "x,y" parsing as GetDialogPosition.
		string[] temp = highlight2Size.Split(',');
		return new Point2D(int.Parse(temp[0]),int.Parse(temp[1]));
	}
	
	public Point2D GetHighlight2Position()
	{
		// Uses the same "x,y" parsing as GetDialogPosition.
		string[] temp = highlight2Position.Split(',');
		return new Point2D(int.Parse(temp[0]),int.Parse(temp[1]));
	}
}
