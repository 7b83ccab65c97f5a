/*
 * Saves and loads level-editor wave data as XML files under Application.persistentDataPath.
 * SaveLevelData flattens the battle list into a flat list of strings. Each list is written as a
 * count followed by its items, nested as blocks, sequences, squadrons, formations, then points and
 * flies, with the game speed last. The list is XML-serialized inside a UserData and written to
 * WaveData<n>.xml. LoadLevelData reads that file, deserializes it and Shifts the strings off the
 * front in the same order, rebuilding the editor through LevelEditor calls. The two orders must
 * stay identical. The objectives file is read and written as raw text only.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.IO;
using System.Text;	

[System.Serializable]
public class DemoData {
	public int _levelNum;
	public float _fish;
	public float _under;
	public float _shield;
	public float _split;
	public float _normal;
	public float _fast;
	public float _powerup;
	public float _bad;
	public float _minBuy;
	public float _maxBuy;
	public float _hungerRate;
	public int _numRocks;
	public int _numLogs;
	
	public DemoData() {}
}

[System.Serializable]
public class ObjectivesData {
	public int m_Id;
	public String m_name;
	public String m_description;
	public int m_rewardPoints;
	public int m_targetProgress;
    public Boolean m_secret;
	public int m_difficulty;
	public int m_starsRewardedOnCompletion;
	public Boolean m_isDiscrete;
	public Boolean m_isActive;
	public Boolean m_earned;
	public float m_currentProgress;
	
	public ObjectivesData() {}
}

[System.Serializable]
public class ObjectivesInfo {
	public ObjectivesInfo() {}
}

[System.Serializable]
public class GameData {
	/// <summary>
	/// The order of the strings in this array is the whole file format. No field names or structure
	/// are stored apart from it.
	/// </summary>
	public UnityScript.Lang.Array myData;
    public GameData() {}
}
[System.Serializable]
public class UserData{ 
	public GameData _iUser;
	
	public UserData() {}
	
	/// <summary>
	/// Init must run before AddData, because AddData writes into _iUser; Awake calls it.
	/// </summary>
	public virtual void Init() 
	{
		_iUser = new GameData();
	}
}

[System.Serializable]
public class GameSaveLoad : MonoBehaviour {

	//objectives file name
	ObjectivesInfo myObjectives;
	private String _objXMLDataString = String.Empty;
	private String objectivesFileName = "ObjectivesData.xml";
    
	private Rect _Save;
	private Rect _Load;
	private Rect _SaveMSG;
	private Rect _LoadMSG;

    private String _FileLocation;
    private String _FileName = "WaveData";
    private String _FileNameExt = ".xml";
    public GameObject _Player;
    public String _PlayerName = "Joe Schmoe";
	
	//references from the Recorder
	public leveldata levels;
	public BattleList battleList;
	public LevelEditor levelEdit;
	
	
	//user information
	private UserData myData = new UserData();
	
	private String _data = String.Empty;
    private Vector3 VPosition;
	
	//setup the buttons and location for writing
	public void Awake()
	{
	 //left(x), top(y), width, height.
	 _Save = new Rect(10, 80, 100,20);
	 _Load = new Rect(10,100,100,20);
	 _SaveMSG = new Rect(10,120,200,40);
	 _LoadMSG = new Rect(10,140,200,40);
	 
	 // Level files resolve to paths like <persistentDataPath>/WaveData3.xml.
	 _FileLocation = Application.persistentDataPath;
	 myData = new UserData();
	 myData.Init();
	}

	public bool LoadLevelData(object _levelNum)
	{
		// The method returns false only when the file is missing. A file that exists but holds no
		// text returns true without rebuilding anything.
		bool returnValue = false;
	
		//load level data:
		if(LoadXML(Convert.ToInt32(_levelNum)))
		{
		
		if(_data.ToString() != String.Empty)
		{
			myData = DeserializeObject(_data) as UserData;		
		
			//1) num levels	
			int i=0;
			int j=0;
			int k=0;
			int l=0;
			
			// Shift removes and returns the first string, so every read consumes exactly one
			// entry. Example stream: "1","1","1","2.5","1","2", then four values per point, a fly
			// count, a type and delay per fly, the formation speed, and finally the game speed.
			int numBlocks = int.Parse((string)myData._iUser.myData.Shift());
			for(i=0; i<numBlocks; i++)
			{
				levelEdit.AddBlock();
				
				int numSequences = int.Parse((string)myData._iUser.myData.Shift());
				for(j=0; j<numSequences; j++)
				{
					// New entries are addressed by the loop counters i, j, k and l. Each Add call
					// therefore has to come before any call that uses its index.
					levelEdit.AddSequence(i);
					
					int numSquadrons = int.Parse((string)myData._iUser.myData.Shift());
					for(k=0; k<numSquadrons; k++)
					{
				
						levelEdit.AddSquadron(i, j);						

						// The squadron speed comes before the formation count, matching the write
						// order.
						float sqdSpeed = float.Parse((string)myData._iUser.myData.Shift());
						
						levelEdit.SetSquadronSpeed(i, j, k, sqdSpeed);
	
						int numFormations = int.Parse((string)myData._iUser.myData.Shift());
						for(l=0; l<numFormations; l++)
						{
							levelEdit.AddFormation(i, j, k);
							int numPoints = int.Parse((string)myData._iUser.myData.Shift());
							for(int a=0; a<numPoints; a++)
							{
								Vector3 v = new Vector3();
								v.x = float.Parse((string)myData._iUser.myData.Shift());
								v.y = float.Parse((string)myData._iUser.myData.Shift());
								v.z = float.Parse((string)myData._iUser.myData.Shift());
								float t = float.Parse((string)myData._iUser.myData.Shift());
							
								levelEdit.AddPoint(i, j, k, l, v, t);
							}

							int numFlies = int.Parse((string)myData._iUser.myData.Shift());
							for(int b=0; b<numFlies; b++)						
							{
								String type = null;
								// The fly type is kept as a raw string, while every other value is
								// parsed as an int or float.
								type = (String)myData._iUser.myData.Shift();
								float delay = float.Parse((string)myData._iUser.myData.Shift());
								
								levelEdit.AddLoadedFly(i, j, k, l, type, delay);
							}
							float formSpeed = float.Parse((string)myData._iUser.myData.Shift());
						
	        	                                levelEdit.SetFormationSpeed(i, j, k, l, formSpeed);
						}
					}				
				}
			}
			// The game speed is the single entry after all blocks, read once the nested loops have
			// used up their counts.
			float gameSpeed = float.Parse((string)myData._iUser.myData.Shift());
	                levelEdit.SetGameSpeed(gameSpeed);
		}
	
		returnValue = true;
		}
		return returnValue;
	}
	
	public void SaveLevelData(object _levelNum)
	{
		// Each save starts a fresh array, so strings from an earlier save or load are not carried
		// over.
		myData._iUser.myData = new UnityScript.Lang.Array();		
		
		//convert the existing data to xml
	
		//1) num levels	
		int i=0;
		int j=0;
		int k=0;
		int l=0;
		
		// Numbers become strings through concatenation. float.Parse on load uses the same current
		// culture as that formatting.
		AddData(""+battleList.GetNumBlocks());
		for(i=0; i<battleList.GetNumBlocks(); i++)
		{
			AddData(""+battleList.GetBlock(i).GetNumSequences());
			for(j=0; j<battleList.GetBlock(i).GetNumSequences(); j++)
			{				
				AddData(""+battleList.GetBlock(i).GetSequence(j).GetNumSquadrons());
				for(k=0; k<battleList.GetBlock(i).GetSequence(j).GetNumSquadrons(); k++)
				{				
					// Speed is written before the formation count, mirroring the two reads on the
					// load side.
					AddData(""+battleList.GetBlock(i).GetSequence(j).GetSquadron(k).GetSquadronSpeed());
					AddData(""+battleList.GetBlock(i).GetSequence(j).GetSquadron(k).GetNumFormations());					
					for(l=0; l<battleList.GetBlock(i).GetSequence(j).GetSquadron(k).GetNumFormations(); l++)
					{
					
						Formation f = battleList.GetBlock(i).GetSequence(j).GetSquadron(k).GetFormation(l);
						// Each path point takes four entries: x, y, z and its time.
						AddData(""+f.GetPath().GetLength());
						for(int a=0; a<f.GetPath().GetLength(); a++)
						{
							Vector3 v = f.GetPath().GetPoint(a);
							AddData(""+(v.x));
							AddData(""+(v.y));
							AddData(""+(v.z));
							AddData(""+(f.GetPath().GetPointTime(a)));

						}
						AddData(""+f.GetFlies().GetFlyCount());				
						for(int b=0; b<f.GetFlies().GetFlyCount(); b++) {
							pathFly fly = f.GetFlies().GetFly(b);
							AddData(fly.flyType);
							AddData(""+ fly.startDelay);
						} 
																		
						// The formation speed follows the flies, closing each formation's section.
						AddData(""+f.GetSpeed());
					}
				}
			}
		}

		AddData(""+levelEdit.GetGameSpeed());
	
		// CreateXML writes whatever _data holds, so serialization has to happen first.
		_data = SerializeObject(myData);
		//save to xml:
		CreateXML(Convert.ToInt32(_levelNum));
	}
	
	public void AddData(String _data)
	{
		myData._iUser.myData.Add(_data);	
	}
	
	public String UTF8ByteArrayToString(byte[] characters) {
	    UTF8Encoding encoding = new UTF8Encoding();
	    String constructedString = encoding.GetString(characters);
	    return (constructedString);
	}
	 
	public byte[] StringToUTF8ByteArray(String pXmlString) {
	    UTF8Encoding encoding = new UTF8Encoding();
	    byte[] byteArray = encoding.GetBytes(pXmlString);
	    return byteArray;
	}
	
	///turns objects into xml
	public String SerializeObject(System.Object pObject) {
	    // The serializer is built for UserData, so pObject is expected to be a UserData.
	    String XmlizedString = null;
	    MemoryStream memoryStream = new MemoryStream();
	    XmlSerializer xs = new XmlSerializer(typeof(UserData));
	    XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
	    // The writer's base stream is the same MemoryStream. Its bytes are decoded as UTF-8 to
	    // form the returned XML text.
	    memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
	    XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
	    return XmlizedString;
	}
	
	///turns xml into objects
	public System.Object DeserializeObject(String pXmlizedString) {
	    XmlSerializer xs = new XmlSerializer(typeof(UserData));
	    MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
	    XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
	    // The text is re-encoded as UTF-8 and read back as a UserData, which the caller casts with
	    // as.
	    return xs.Deserialize(memoryStream);
	}
	
	public bool FileExists(object _fileNum)
	{
			bool returnValue = true;
			
			//access the specified xml file
			String dir = _FileLocation + "/" + _FileName + _fileNum + _FileNameExt;
			// The number is joined straight into the name, e.g. 4 becomes WaveData4.xml. The
			// method returns false only when that file is missing.
			var info = new FileInfo(dir);

			//if it doesnt exist
			if(!info.Exists)
			{
				returnValue = false;
				Debug.Log("File doesnt exist!");
			}		
		
			return returnValue;
	}
	
	//CALL THESE
	public void CreateXML(int _levelNum)
	{
			StreamWriter writer = null;
		
			//access the specified xml file
			String dir = _FileLocation + "/" + _FileName + _levelNum + _FileNameExt;
			Debug.Log(dir);
			var info = new FileInfo(dir);

			//if it doesnt exist
			if(!info.Exists)
			{
				writer = info.CreateText();
			}

			//if it does exist, delete it and create a new one
			else
			{
				// Deleting and recreating the file means the new text fully replaces the old
				// contents instead of being added to them.
				info.Delete();
				writer = info.CreateText();
			}
			
			writer.Write(_data);
			writer.Close();
	}
	
	//write a string to the filenum
	public void SaveString(String _string, int _filenum)
	{
		StreamWriter writer = null;
		
		//access the specified xml file
		String dir = _FileLocation + "/" + _FileName + _filenum + _FileNameExt;
		// This works like CreateXML but writes the given string, not _data.
		Debug.Log("saving original data" + dir);
		var info = new FileInfo(dir);

		//if it doesnt exist
		if(!info.Exists)
		{
			writer = info.CreateText();
		}

		//if it does exist, delete it and create a new one
		else
		{
			info.Delete();
			writer = info.CreateText();
		}
		
		writer.Write(_string);
		writer.Close();
	}
	

	public bool LoadXML(int _levelNum)
	{
	    bool returnValue = true;
		
		//convert xml to data
	    String xmlfile;
	    xmlfile = _FileLocation + "/" + _FileName + _levelNum + _FileNameExt;
		FileInfo info = new FileInfo(xmlfile);
	
		//if the file exists
		if(info.Exists)
		{
	    	StreamReader reader = File.OpenText (xmlfile);
	    	String data_String = reader.ReadToEnd (); 
	    	reader.Close ();
	    	
	    	// _data is replaced only when the file exists. If it is missing, the previous contents
	    	// stay.
	    	_data = data_String;
		}
		else
		{
			Debug.Log("No File to read");
			returnValue = false;
		}
		
		return returnValue;
	}
	
	public bool LoadObjectivesXML()
	{
	    bool returnValue = true;
		
		//convert xml to data
	    String xmlfile;
	    // The objectives file has a fixed name with no level number. Its text is stored in
	    // _objXMLDataString and is not deserialized here.
	    xmlfile = _FileLocation + "/" + objectivesFileName;
		FileInfo info = new FileInfo(xmlfile);
	
		//if the file exists
		if(info.Exists)
		{
	    	StreamReader reader = File.OpenText (xmlfile);
	    	String data_String = reader.ReadToEnd (); 
	    	reader.Close ();
	    	
	    	_objXMLDataString = data_String;
		}
		else
		{
			Debug.Log("No File to read");
			returnValue = false;
		}
		
		return returnValue;
	}
	
	public void CreateObjectivesXML()
	{
			StreamWriter writer = null;
		
			//access the specified xml file
			String dir = _FileLocation + "/" + objectivesFileName;
			var info = new FileInfo(dir);

			//if it doesnt exist
			if(!info.Exists)
			{
				writer = info.CreateText();
			}

			//if it does exist, delete it and create a new one
			else
			{
				info.Delete();
				writer = info.CreateText();
			}
			
			// This writes back the text held in _objXMLDataString, which LoadObjectivesXML fills.
			writer.Write(_objXMLDataString);
			writer.Close();
	}
}
