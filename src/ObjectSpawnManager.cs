/*
 * Fills the room at start with three groups of objects drawn from joyfulObjectPrefabs and
 * registers each with GameManager. The first group is liked objects, each given a matching
 * JoySpace home on another free cell; the second is liked objects without homes; the third is
 * objects nobody likes. Which player likes an object is chosen at random, and the score is
 * recounted once everything is placed. A separate path builds generic objects from RoomObjectInfo
 * assets in Resources/Objects and stacks them on random cells. GameManager.instance must be
 * reachable when Start runs.
 */
using UnityEngine;

public class ObjectSpawnManager : MonoBehaviour
{
    protected RoomObjectInfo[] _allObjectInfos;
    protected RoomObjectInfo[] allObjectInfos
    {
        get
        {
            // Loaded once, on first read; an empty result makes NewRandomObject return null.
            if (_allObjectInfos == null)
            {
                _allObjectInfos = Resources.LoadAll<RoomObjectInfo>("Objects");
            }
            return _allObjectInfos;
        }
        set
        {
            _allObjectInfos = value;
        }
    }
    public RoomObject objectPrefab;
    public JoySpace joyPlacePrefab;
    public RoomObject[] joyfulObjectPrefabs;
    public int numInitialSpawns;

    public int numberOfJoyfulObjectsWithHomes = 3;
    public int numberOfJoyfulObjectsWithoutHomes = 5;
    public int minimumNumberOfJoylessObjects = 4;
    public int maximumNumberOfJoylessObjects = 6;


    void Start()
    {
        SpawnCuratedObjects();
    }

    RoomObject NewRandomObject()
    {
        if (allObjectInfos.Length == 0)
        {
            return null;
        }
        if(objectPrefab == null)
        {
            return null;
        }
        RoomObject newObj = Instantiate(objectPrefab);
        // The integer Random.Range excludes its upper bound, so the index stays inside the array.
        newObj.LoadObjectData(allObjectInfos[Random.Range(0, allObjectInfos.Length)]);
        return newObj;
    }

    private void SpawnCuratedObjects()
    {
        // spawn joyful things with their own homes
        for (int x = 0; x < numberOfJoyfulObjectsWithHomes; x++)
        {
            RoomObject curatedObj = Instantiate(joyfulObjectPrefabs[Random.Range(0, joyfulObjectPrefabs.Length)]);
            RoomGrid.GetRandomUnoccupiedCell().StackObject(curatedObj);
            GiveItSomeJoy(curatedObj);
            GameManager.instance.allObjects.Add(curatedObj);
            GridCell home = RoomGrid.GetRandomUnoccupiedCell();
            JoySpace joySpace = Instantiate(joyPlacePrefab, RoomGrid.CellCenter(home), Quaternion.identity);
            home.AddContainer(joySpace);
            // The home takes the object's type, so only objects of that type count as joyfully
            // placed there.
            joySpace.SetType(curatedObj.type);
        }

        // spawn joyful things without homes
        for (int x = 0; x < numberOfJoyfulObjectsWithoutHomes; x++)
        {
            RoomObject curatedObj = Instantiate(joyfulObjectPrefabs[Random.Range(0, joyfulObjectPrefabs.Length)]);
            RoomGrid.GetRandomUnoccupiedCell().StackObject(curatedObj);
            GiveItSomeJoy(curatedObj);

            GameManager.instance.allObjects.Add(curatedObj);
        }

        // spawn other random things
        int numJoyless = Random.Range(minimumNumberOfJoylessObjects, maximumNumberOfJoylessObjects);
        for (int x = 0; x < numJoyless; x++)
        {
            RoomObject curatedObj = Instantiate(joyfulObjectPrefabs[Random.Range(0, joyfulObjectPrefabs.Length)]);
            RoomGrid.GetRandomUnoccupiedCell().StackObject(curatedObj);
            // With joy zero for both players, RefreshJoyScore counts each of these as minus one.
            curatedObj.SetJoy(1, 0);
            curatedObj.SetJoy(2, 0);
            GameManager.instance.allObjects.Add(curatedObj);
        }

        // With the defaults and nothing on a matching home, eight liked objects add 8 and four or
        // five unliked ones subtract, giving 4 or 3.
        GameManager.instance.RefreshJoyScore();

    }

    private void SpawnRandom(int numObjects)
    {
        for (int i = 0; i < numObjects; i++)
        {
            RoomObject generatedObject = NewRandomObject();
            if (generatedObject != null)
            {
                Debug.Log("New room Object " + generatedObject.name + ": joy1:" + generatedObject.Joy_1 + " joy2:" + generatedObject.Joy_2);
                // StackObject places the object above any object already on the chosen cell.
                RoomGrid.GetRandomCell().StackObject(generatedObject);
                GameManager.instance.allObjects.Add(generatedObject);
            }
        }

        GameManager.instance.RefreshJoyScore();

    }

    /// <summary>
    /// Half the time player 1 likes it, and then half the time player 2 does too; otherwise only
    /// player 2 does.
    /// </summary>
    void GiveItSomeJoy(RoomObject obj)
    {
        // Each draw is roughly even, so player 1 likes the object about half the time and player 2
        // about three times in four.
        if (Random.value > .5f)
        {
            obj.SetJoy(1, 1);
            if (Random.value > .5f)
            {
                obj.SetJoy(2, 1);
            }
        }
        else
        {
            obj.SetJoy(2, 1);
        }
    }




}
