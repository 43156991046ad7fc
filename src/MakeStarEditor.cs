/*
 * In-editor tool for laying out a star pattern and saving it as a numbered .tun file under
 * Resources/data. Four mode buttons set editorMode and slide the SelectMode marker onto the
 * pressed button; that mode then decides what clicks on the panel, on a StarEditor or on a
 * LineEditor do. Stars and lines live in _listStar and _listLine, while _listStarToAddLine holds
 * the stars picked for the next line and is cleared on a button press, on Ctrl release and on an
 * invalid pick. Saving reads each star's current position and each line's end IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

public class MakeStarEditor : MonoBehaviour,IPointerClickHandler
{

	public const string KEY_COUNT = "M_COUNT";
	public static MakeStarEditor Instance;
	public StarEditor BaseStarEditor;
	public LineEditor BaseLineEditor;
	public RectTransform SelectMode;
	public EnhancedButton AddStarEditorButton;
	public EnhancedButton RemoveStarEditorButton;
	public EnhancedButton AddLineEditorButton;
	public EnhancedButton RemoveLineEditorButton;
	public InputField XInput;
	public InputField YInput;
	public EnhancedButton SaveButton;
	public Transform Contains;

	/// <summary>
	/// Next star ID: starts at 0, grows by one per created star and is not reused after a removal.
	/// </summary>
	private int _countID;

	enum EditorMode{
		None,
		StarMode ,
		LineMode ,
		AddStarMode ,
		RemoveStarMode ,
		AddLineMode ,
		RemoveLineMode ,

	}

	private StarEditor starCurrent;
	/// <summary>
	/// Set by StarEditor when a drag ends; Update mirrors its position into the X and Y fields.
	/// </summary>
	public StarEditor StarCurrent{
		get {
			return this.starCurrent;
		}
		set {
			if(this.starCurrent == value) return;
			this.starCurrent = value;
			if (this.editorMode == EditorMode.LineMode && this.starCurrent != null) {
				this._listStarToAddLine.Add (this.starCurrent);
				if (this._listStarToAddLine.Count == 2) {
					this.AddLine (this._listStarToAddLine [0], this._listStarToAddLine [1]);
					this.editorMode = EditorMode.StarMode;
				}
					
			}
		}
	}

	private EditorMode _editorMode;
	private EditorMode editorMode{
		get {
			return this._editorMode;
		}
		set {
			if(this._editorMode == value) return;
			this._editorMode = value;
			if (this._editorMode == EditorMode.LineMode) {
				this._listStarToAddLine.Clear ();
			}
		}
	}

	private List<StarEditor> _listStar = new List<StarEditor>();
	private List<LineEditor> _listLine = new List<LineEditor>();


	/// <summary>
	/// Mouse position in the local space of Contains, or zero before Awake has set Instance.
	/// </summary>
	public static Vector3 MousePosition{
		get {
			if (Instance != null) {
				return UnityUtils.MousePosition(Instance.Contains);
			}
			return Vector3.zero;
		}
	}



	void Awake(){
		MakeStarEditor.Instance = this;
	}

	void Start(){
		AddStarEditorButton.ClickHandler += this.OnClickControlHandler;
		RemoveStarEditorButton.ClickHandler += this.OnClickControlHandler;
		AddLineEditorButton.ClickHandler += this.OnClickControlHandler;
		RemoveLineEditorButton.ClickHandler += this.OnClickControlHandler;
		SaveButton.ClickHandler += this.OnSaveButtonClickHandler;

		this.SelectMode.gameObject.SetActive (false);
	}


	void Update(){
		if (StarCurrent != null) {
			this.XInput.text = StarCurrent.transform.localPosition.x.ToString ();
			this.YInput.text = StarCurrent.transform.localPosition.y.ToString ();
		}
		// Releasing left Ctrl ends a chain of line picks.
		if (Input.GetKeyUp (KeyCode.LeftControl)) {
				_listStarToAddLine.Clear ();
		}
	}

	#region CreateJSON

	private void OnSaveButtonClickHandler(object sender, EventArgs e){
		List<Star> liststar = new List<Star>();
		List<Line> listline = new List<Line>();
		foreach(var star in this._listStar){
			liststar.Add(star.Star);
		}

		foreach(var star in this._listLine){
			listline.Add(star.Line);
		}
		// An empty layout is not written; the path is logged only when DataHelper.Save reports
		// success.
		if (liststar.Count > 0) {
			string path = this.GetPath ();
			if(DataHelper.Save(path, liststar, listline)){
				Debug.Log (path);
			}
		}

	}

	private string GetPath(){
		string dirPath = Application.dataPath + "/Resources/data/";
		string name = "star";
		int count = 0;
		string path = string.Empty;
		// Tries star0001.tun, star0002.tun and so on, and returns the first name no file uses yet.
		do{
			path = dirPath + GetNameFile(name, ++count);
		}while(FileUtils.Exits(path));
		return path;
	}

	private string GetNameFile(string name, int count){
		// The zero string is cut to pad the count to four digits: count 7 gives star0007.tun,
		// count 12 gives star0012.tun.
		return name + ("0000".Remove(4 - count.ToString().Length) + count.ToString()) + ".tun";
	}


	#endregion

	public void AddStar(Vector3 pos){
		this._listStar.Add(CreateStarEditor(pos));
	}

	public void RemoveStar(StarEditor star){
		star.Dispose();
		this._listStar.Remove(star);
		// Dropping the star's lines afterwards keeps saved lines from pointing at a missing ID.
		this.ClearLineWithStar(star);
	}

	public void AddLine(StarEditor f, StarEditor t){
		this._listLine.Add(CreateLineEditor(f, t));
	}
	
	public void RemoveLine(LineEditor line){
		line.Dispose();
		this._listLine.Remove(line);
	}
	
	public void ClearLineWithStar(StarEditor star){
		// Walks backwards because RemoveLine shrinks _listLine; a forward loop would skip the
		// entry after each removal.
		for (int i = this._listLine.Count - 1; i >= 0; i--) {
			if(this._listLine[i].ContainStar(star)){
				this.RemoveLine(this._listLine[i]);
			}
		}
	}
	
	private StarEditor CreateStarEditor(Vector3 pos){
		var clone = GameObject.Instantiate(this.BaseStarEditor);
		clone.transform.SetParent(this.Contains);
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = pos;
		// Stars go last and lines first, so stars draw over lines.
		clone.transform.SetAsLastSibling();
		clone.Init(_countID++);
		clone.OnClickHandler += this.OnClickStarHandler;
		return clone;
	}
	
	private LineEditor CreateLineEditor(StarEditor f,StarEditor t){
		var clone = GameObject.Instantiate(this.BaseLineEditor);
		clone.transform.SetParent(this.Contains);
		clone.transform.localScale = Vector3.one;
		clone.transform.SetAsFirstSibling();
		clone.StarFrom = f;
		clone.StarTo = t;
		clone.OnClickHandler += this.OnClickLineHandler;
		return clone;
	}

	#region Event

	private List<StarEditor> _listStarToAddLine = new List<StarEditor>();

	private void OnClickControlHandler(object sender, EventArgs e){

		EnhancedButton button = sender as EnhancedButton;
		// Any button press drops pending line picks.
		_listStarToAddLine.Clear ();
		if (button == this.AddStarEditorButton) {
			this.editorMode = EditorMode.AddStarMode;
		} else if(button == this.RemoveStarEditorButton){
			this.editorMode = EditorMode.RemoveStarMode;
		}else if(button == this.AddLineEditorButton){
			this.editorMode = EditorMode.AddLineMode;
		}else if(button == this.RemoveLineEditorButton){
			this.editorMode = EditorMode.RemoveLineMode;
		}else {
			this.editorMode = EditorMode.None;
		}


		// Known buttons show the marker and tween it to the button over 0.5 seconds; any other
		// sender hides it.
		if (this.editorMode != EditorMode.None) {
			this.SelectMode.gameObject.SetActive (true);
			TweenView.Move(this.SelectMode,button.transform.localPosition,0.5f,true).Start();
		} else {
			this.SelectMode.gameObject.SetActive(false);
		}
		
	}

	private void OnClickLineHandler(LineEditor line){
		switch (this.editorMode) {
		case EditorMode.RemoveLineMode:
			this.RemoveLine(line);
			break;
		}
	}

	private void OnClickStarHandler(StarEditor star){
		switch (this.editorMode) {
		case EditorMode.RemoveStarMode:
			this.RemoveStar(star);
			break;
		case EditorMode.AddLineMode:
			// With left Ctrl held, each new star joins the chain; at two stars a line is made and
			// the first is dropped, so clicking A, B, C gives lines A-B and B-C. A click without
			// Ctrl, or on a star already pending, resets the chain.
			if(!_listStarToAddLine.Contains(star) &&  Input.GetKey (KeyCode.LeftControl)){
					_listStarToAddLine.Add (star);
					if (_listStarToAddLine.Count >= 2) {
						this.AddLine (_listStarToAddLine [0], _listStarToAddLine [1]);
						_listStarToAddLine.RemoveAt (0);
					}
			}else{
				_listStarToAddLine.Clear ();
			}
			break;
		}

	}

	#endregion

	#region Editor

	/// <summary>
	/// Clicks on the panel add a star at the mouse position only in AddStarMode.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData)
	{
		switch (this.editorMode) {
		case EditorMode.AddStarMode:
			this.AddStar(MousePosition);
			break;
		}
	}

	#endregion

}
