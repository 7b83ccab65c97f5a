/*
 * Reads the text of frogdata.json from the app's persistent data folder. LoadData returns the
 * file's contents when it exists and otherwise returns whatever was last read, which starts as an
 * empty string; it depends on Start having set the folder path.
 */
using UnityEngine;

[System.Serializable]
public class LoadTweets : MonoBehaviour
{
	private string _FileLocation;
	private string _FileName = "frogdata";
	private string _FileNameExt = ".json";
	private string _data = string.Empty;
	
	// Use this for initialization
	public void Start ()
	{
		_FileLocation = Application.persistentDataPath;
		ProcessAnimations();
	}
	
	public void ProcessAnimations () {
	}
	
	public string LoadData () 
	{
		string tempFP = _FileLocation + "/" + _FileName + _FileNameExt;
		Debug.Log(tempFP);
		System.IO.FileInfo info = new System.IO.FileInfo(tempFP);
		
		if (info.Exists)
		{
			System.IO.StreamReader fileRead = System.IO.File.OpenText(tempFP);
			string text = fileRead.ReadToEnd();
			fileRead.Close();
			_data = text;
			Debug.Log("File Read");
		}
		else
		{
			Debug.Log("No File to read");
		}
		return _data;
	}
}
