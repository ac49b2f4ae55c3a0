using System.Collections.Generic;

namespace CoreSystem.Advance
{
	/// <summary>A node of a cut file: its label, its choices (live while select_enable) and its message window.</summary>
	public class ViewControlData
	{
		public string labelname = "";
		public List<ViewSelectData> select = new List<ViewSelectData>();
		public bool select_enable;
		public ViewWindowData window = new ViewWindowData();
	}

	/// <summary>One choice of a selector.</summary>
	public class ViewSelectData
	{
		public bool enable = true;
		public string text = "";
	}

	/// <summary>The message window: speaker name, text and whether the face image shows.</summary>
	public class ViewWindowData
	{
		public string name = "";
		public string text = "";
		public bool faceimage_enable = true;
	}

	/// <summary>The cut file being played ("s0205_1.xml") and its nodes.</summary>
	public class AdvCutsData
	{
		public string fileName = "";
		public List<ViewControlData> cuts = new List<ViewControlData>();
	}
}
