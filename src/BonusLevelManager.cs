using UnityEngine;

[System.Serializable]
public class BonusObject {
	public GameObject	bonusObject;
	public GameObject	bg;
}

[System.Serializable]
public class BonusLevel {
	public float		rotationSpeed;
	public float		rotationDirection;
	public BonusObject[]	bonusObjects;
}

[System.Serializable]
public class BonusLevelManager : MonoBehaviour {

#region settings
	public float		level1RotationSpeed = 1.0f;
	public float		rotationSpeedIncreasePerLevel = 1.0f;
	public BonusObjectInfo[] bonusObjects;
	public int 		numLevels = 6;
	public GameObject[] 	levelBackGrounds;
	
	public int		numObjectsLevel1 = 12;
	public int		numObjectsIncreasePerLevel = 4;
	
	public Vector3		circleCenterPoint = Vector3.zero;
	public float		radiusLevel1 = 3;
	public float		radiusIncreasePerlevel = 2;
#endregion
#region state
	public BonusLevel[]	bonusLevels ;
	
	public bool		processBonusLevel;
	public AIDirector	ai;
#endregion

	public void Awake () {
		gameObject.active = false;	//disable game object
	}

	/// <summary>
	/// Returns every ring object upright and inactive, then drops the levels.
	/// </summary>
	public void EndBonusLevel()
	{
		// Relies on numLevels still matching the array that InitBonusLevel built.
		for( int i = 0; i < numLevels ; ++i ) {
			if( bonusLevels[i] != null && bonusLevels[i].bonusObjects != null ) {
				for( int j = 0 ; j < bonusLevels[i].bonusObjects.Length ; ++j ) {
					bonusLevels[i].bonusObjects[j].bonusObject.transform.rotation = Quaternion.identity;
					bonusLevels[i].bonusObjects[j].bonusObject.SetActiveRecursively(false);
				}
			}
			bonusLevels[i] = null;
		}
		
		Resources.UnloadUnusedAssets();	// should help
		
		
		processBonusLevel = false;
	}
	
	/// <summary>
	/// Builds one ring per level: round 0 gives 3, capped at 5.
	/// </summary>
	public void InitBonusLevel( int _round )
	{
		if( bonusLevels != null )
			bonusLevels = null;
		
		numLevels = 3 + _round;
		
		if( numLevels > 5 )
			numLevels = 5;
		
		processBonusLevel = true;
		
		bonusLevels = new BonusLevel[numLevels];
		for( int i = 0; i < numLevels; ++i )
			bonusLevels[i] = new BonusLevel();
		
		//build bonus array for each level//////////////////////
		
		for( int i = 0; i < numLevels; ++i )
		{
			//set rotation speed
			bonusLevels[i].rotationSpeed = level1RotationSpeed + (i * rotationSpeedIncreasePerLevel);
			
			// Neighbouring rings turn opposite ways.
			if( (i % 2) == 0 )
				bonusLevels[i].rotationDirection = 1;
			else
				bonusLevels[i].rotationDirection = -1;
			
			// e.g. 12, 16, 20, 24, 28 objects for index 0 to 4.
			int	numObjects = numObjectsLevel1 + (numObjectsIncreasePerLevel * i);
			
			//set array size for num-bonus objects in this level
			bonusLevels[i].bonusObjects = new BonusObject[numObjects];
			int j;
			
			//initialise each object
			for( j = 0; j < numObjects; ++j )
				bonusLevels[i].bonusObjects[j] = new BonusObject();
			
			int	validBonusObject = 0;
			
			
			// Keeps drawing a random type until its chance roll passes; after more than 10 misses
			// the next draw is taken anyway, so the loop always ends.
			for( j = 0; j < numObjects; ++j )
			{
				bool findObject = false;	// go through process of finding an object until true
				validBonusObject = 0;
				
				while( !findObject )
				{
					//random select of a bonusobject
					int bonusNum = Random.Range( 0, bonusObjects.Length );
					
					//check chance variable against randomnumber 1-99)
					if( Random.Range(0,100) < bonusObjects[bonusNum].GetAppearanceChance(i+1) || validBonusObject > 10)	//plus1 as level1 is arrayposition0
					{
						findObject = true;
						
						bonusLevels[i].bonusObjects[j].bonusObject = ai.getFly( bonusObjects[bonusNum].GetBonusObjectType() );
						
						//position off screen for now (angleOffset 0.0f).  Object.active = false on init
						bonusLevels[i].bonusObjects[j].bonusObject.transform.position = new Vector3(-20, -20, -20);
						bonusLevels[i].bonusObjects[j].bonusObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
						
						PositionObject( bonusLevels[i].bonusObjects[j], i, j, 0.0f );
					}
					validBonusObject++;
				}
			}
		}
	}
	
	//position in a circle spaced evently
	public void PositionObject( BonusObject _object, int _iLevel, int _num, float _angleOffset )
	{
		float radius = radiusLevel1 + (_iLevel * radiusIncreasePerlevel);
		
		//base object spacing on amount of objects in this level
		int numOfObjects = numObjectsLevel1 + (_iLevel * numObjectsIncreasePerLevel);
		// e.g. 12 objects gives 30 degrees apart.
		float angleIncrement = 360.0f / numOfObjects;
		
		float angle = angleIncrement * _num;
		angle += _angleOffset;	// this deals with the non tongue captured objects
		//SinTable[angle] radians.
		float positionY = radius * Mathf.Sin( 0.017453292f * angle );
		
		//CosTable[angle] radians
		float positionX = radius * Mathf.Cos( 0.017453292f * angle );
		
		// Objects held by the tongue are left where the tongue puts them.
		if( !(_object.bonusObject.GetComponent(typeof(FlyControl)) as FlyControl).isCapturedByTongue() ) {
			//set it's position
			Vector3 position = _object.bonusObject.transform.position;
			// Sine goes to x and cosine to y, so angle 0 is at the top of the ring.
			position.x = circleCenterPoint.x + positionY;
			position.y = circleCenterPoint.y + positionX;
			position.z = circleCenterPoint.z;
			_object.bonusObject.transform.position = position;
			// Turns the object to face along the ring.
			_object.bonusObject.transform.eulerAngles = new Vector3( 0, 0, -angle );
		}
	}
}

[System.Serializable]
public class chanceToAppear {
	public		float Level1;
	public		float Level2;
	public		float Level3;
	public		float Level4;
	public		float Level5;
	public		float Level6;
}

[System.Serializable]
public class BonusObjectInfo : MonoBehaviour {
	
	// the name of the bonus object
	public string 		bonusObjectName;
	
	public Color		backgroundColour;
	
	public chanceToAppear	AppearanceChance;
	
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public string GetBonusObjectType() {
		return bonusObjectName;
	}
	
	public Color GetColour() {
		return backgroundColour;
	}
	
	/// <summary>
	/// Takes a level from 1 to 6; any other value gives a chance of 0, so that type is never picked
	/// by the roll.
	/// </summary>
	public float GetAppearanceChance( int _level ) {
		float chance = 0;
		
		//basic 1-indexed switch statment
		switch( _level ) {
			case 1:
				chance = AppearanceChance.Level1;
				break;
			case 2:
				chance = AppearanceChance.Level2;
				break;
			case 3:
				chance = AppearanceChance.Level3;
				break;
			case 4:
				chance = AppearanceChance.Level4;
				break;
			case 5:
				chance = AppearanceChance.Level5;
				break;
			case 6:
				chance = AppearanceChance.Level6;
				break;
		}
		
		return chance;
	}
	
}
