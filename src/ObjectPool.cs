using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycles level pieces per stage and lays them end to end along x; each stage has its own origin
/// list and available list, and pieces from an older stage are destroyed instead of reused.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public string Name = "Default";

    public List<LevelAssets> Levels;

    public Vector2 StartingOffset = Vector2.zero;
    [Header("Offsets")]
    public int DepthOffset;
    public bool UseTypes;

    private LevelType nextLevelType;
    private PoolObject lastPlacedObject;

    List<PoolObject> ActiveListOrigins = new List<PoolObject>();
    List<PoolObject> ActiveList = new List<PoolObject>();

    int TotalChancePool = 0;
    int choice = 0;
    int currentLevel;



    public enum LevelType
    {
        Calm,    // all calm types can terminate the level
        Buildup, // first half must be a buildup
        Challenge // second half must be a tough part, can also be rewarding.
    }



    private void Start()
    {
        for(int i = 0; i < Levels.Count; i++)
        {
            CreateEachOfLevel(Levels[i].LevelObjects, Levels[i].AvailableLevelObjects, i);

            CreateAvailableObjectsFromLists(Levels[i].LevelObjects, Levels[i].AvailableLevelObjects, i);
        }

        // The active lists are the stage's own lists, not copies, so removing or adding here
        // changes Levels[0] directly.
        ActiveList = Levels[0].AvailableLevelObjects;
        ActiveListOrigins = Levels[0].LevelObjects;
        CountChance(ActiveListOrigins);

        // Fills the screen with the first stage's pieces; each placement chains off the previous
        // one.
        for (int i = 0; i < Levels[0].AmountOnScreen; i++)
        {
            PlaceAvailableObject();
        }
    }




    // count the total chances so we can increase or decrease the rate of spawning whatever we want, based on a chance 'pool'
    void CountChance(List<PoolObject> _ListToSelectFrom)
    {
        TotalChancePool = 0;
        for (int i = 0; i < _ListToSelectFrom.Count; i++)
            TotalChancePool += _ListToSelectFrom[i].DropRate;

        // Adds one to the total, and CreateObjectInstance adds one more to the exclusive ceiling,
        // so draws can land past the summed rates and fall to the first entry in ChooseObject.
        TotalChancePool++; // cause "Random.Range is exclusive for max values"
    }


    // generate each object and put it into selected list.
    void CreateEachOfLevel(List<PoolObject> _ListToSelectFrom, List<PoolObject> _ListToPutInto, int _level)
    {
        for (int i = 0; i < _ListToSelectFrom.Count; i++)
        {
            GameObject obj = Object.Instantiate(_ListToSelectFrom[i].gameObject);
            obj.name = _ListToSelectFrom[i].name;
            obj.transform.parent = transform;

            PoolObject poolObjScript = obj.GetComponent<PoolObject>();
            poolObjScript.OwnerPool = this;
            poolObjScript.ActiveLevel = _level;

            _ListToPutInto.Add(poolObjScript);
            poolObjScript.gameObject.SetActive(false);
        }
    }

    void ActivateNextList()
    {
        currentLevel++; // check what level it is

        ActiveListOrigins = Levels[currentLevel].LevelObjects;              // activate next list
        ActiveList = Levels[currentLevel].AvailableLevelObjects;
        CountChance(ActiveListOrigins);
    }

    // generate from the object list.
    void CreateAvailableObjectsFromLists(List<PoolObject> _ListToSelectFrom, List<PoolObject> _ListToPutInto, int _level)
    {
        // Counts the pieces CreateEachOfLevel already added, so the list reaches InitialAmount; if
        // there are more already, the count is negative and nothing is added.
        int initial = Levels[_level].InitialAmount - _ListToPutInto.Count;

        for (int i = 0; i < initial; i++)
        {
            PoolObject ins = CreateRandomObjectInstance(_ListToSelectFrom, _level);
            _ListToPutInto.Add(ins);
            ins.gameObject.SetActive(false);
        }
    }


    // prepare object to be placed in the world
    private PoolObject CreateObjectInstance(List<PoolObject> _ListToSelectFrom)
    {
        // TotalChancePool holds the active stage's drop rates, counted when the stage became active.
        int draw = Random.Range(0, TotalChancePool + 1); // +1 cause ceiling is exclusive

        GameObject obj = ChooseObject(draw, _ListToSelectFrom);
        obj.transform.parent = transform;
        PoolObject poolObjScript = obj.GetComponent<PoolObject>();
        poolObjScript.OwnerPool = this;
        poolObjScript.ActiveLevel = currentLevel;

        return poolObjScript;
    }

    // generate random object.
    private PoolObject CreateRandomObjectInstance(List<PoolObject> _ListToSelectFrom, int _level)
    {
        // Uniform pick that ignores DropRate, unlike CreateObjectInstance.
        int index = Random.Range(0, _ListToSelectFrom.Count);

        GameObject obj = Object.Instantiate(_ListToSelectFrom[index].gameObject);
        obj.name = _ListToSelectFrom[index].name;
        obj.transform.parent = transform;

        PoolObject poolObjScript = obj.GetComponent<PoolObject>();
        poolObjScript.OwnerPool = this;
        poolObjScript.ActiveLevel = _level;

        return poolObjScript;
    }

    // here we go through the objects until we reach the right one - this is because we can have two objects with drop rate 50 and one with drop rate 1
    GameObject ChooseObject(int Nr, List<PoolObject> _ListToSelectFrom)
    {
        int cumulative = 0;
        GameObject obj;

        for (int i = 0; i < _ListToSelectFrom.Count; i++)
        {
            if (Nr < _ListToSelectFrom[i].DropRate + cumulative && Nr >= cumulative)
            {
                obj = Object.Instantiate(_ListToSelectFrom[i].gameObject);
                obj.name = _ListToSelectFrom[i].name;
                return obj;
            }

            cumulative += _ListToSelectFrom[i].DropRate;
        }

        // Reached when the draw is at or past the summed rates; the list must not be empty here.
        obj = Object.Instantiate(_ListToSelectFrom[0].gameObject);              // safety net
        obj.name = _ListToSelectFrom[0].name;
        return obj;
    }



    // find a new object from the list
    PoolObject GetAvailableObject()
    {
        PoolObject obj = null;
        // The index of the last element, or -1 when the list is empty.
        int lastIndex = ActiveList.Count - 1;

        if (UseTypes)
        {
            // An empty list grows the pool with a new instance, as on the untyped path.
            if (lastIndex < 0)
                return CreateObjectInstance(ActiveListOrigins);

            for (int i = 0; i < 100; i++)                               // we try to find the wanted object by couting a number of 1~100 and seeing if it matches the wanted, then returning the object.
            {
                // The exclusive upper bound means the last element is never picked by this loop.
                choice = Random.Range(0, lastIndex);                    // if not after that many time there will just be chosen an object from the entire type.
                if (ActiveList[choice].levelType == nextLevelType)
                {
                    obj = ActiveList[choice];
                    ActiveList.RemoveAt(choice);
                    return obj;
                }
            }

            // After 100 misses the last piece is taken whatever its type.
            obj = ActiveList[lastIndex];

            ActiveList.RemoveAt(lastIndex);
            return obj;
        }           
        else                                                            
        {
            if (lastIndex >= 0)
            {
                // The exclusive upper bound skips the last element, and with one element index 0
                // is still returned.
                choice = Random.Range(0, lastIndex);                    // get from the available list  
                obj = ActiveList[choice];

                ActiveList.RemoveAt(choice);
            }

            // An empty list grows the pool with a new instance.
            if (obj == null)                                            // if it could not find an object, make a new one, add it to the list and return it.
                obj = CreateObjectInstance(ActiveListOrigins);          // feed it with the right list of objects for the level

            return obj;
        }

    }

    // called with the 'recycle' event, when a piece has left the camera's view
    public void RecycleObject(PoolObject obj_ToRecycle)
    {
        SetObjectAvailable(obj_ToRecycle);  // add the attached object to the list
        PlaceAvailableObject();             // take an available object from the list & place it.
    }



    // add the object back to the available list so it can be recycled
    private void SetObjectAvailable(PoolObject obj_ToRecycle)
    {
        obj_ToRecycle.gameObject.SetActive(false);

        // Pieces from an earlier stage are destroyed so the current stage's list holds only its
        // own pieces.
        if (obj_ToRecycle.ActiveLevel == currentLevel)       // only add to list if it would have been in the current list active
            ActiveList.Add(obj_ToRecycle);

        else                                                 // because we need to cleanup
            Object.Destroy(obj_ToRecycle.gameObject);        // so garbage gets cleaned up
    }


    // take an object from the list and place it by setting the position [based on public and list width] and adding it to the 'lastPlacedObject' variable
	void PlaceAvailableObject()
    {
        // The stage check runs before picking, so the new piece already comes from the next
        // stage's list.
        if(NextLevel())
        {
            ActivateNextList();
        }

        PoolObject obj = GetAvailableObject();

        if (lastPlacedObject != null)
        {
            // Centres are spaced by half of each width so the new piece's edge meets the last
            // one's; widths 10 and 6 at x 20 give x 28.
            float newX = lastPlacedObject.transform.position.x
                           + (lastPlacedObject.Width / 2) + (obj.Width / 2);

            // With types in use, the piece takes the height of the previous piece's disabler so
            // the ground stays continuous.
            if(!UseTypes) obj.transform.position = new Vector3(newX, StartingOffset.y, DepthOffset);                                      //Set Position
            else obj.transform.position = new Vector3(newX, lastPlacedObject.disabler.transform.position.y, DepthOffset);                  //Set Position
        }
        else
        {
            float newX = StartingOffset.x;
            obj.transform.position = new Vector3(newX, StartingOffset.y, DepthOffset);                                      //Set Position
        }

        lastPlacedObject = obj;

        // Pieces reused from the list are inactive and are only shown once positioned.
        if (obj && !obj.gameObject.activeSelf) obj.gameObject.SetActive(true);

        SetNextLevelType();
    }


    /// <summary>
    /// Cycles Calm, Buildup, Challenge, then back to Calm for the next pick.
    /// </summary>
    private void SetNextLevelType()
    {
        if (lastPlacedObject.levelType == LevelType.Calm)
            nextLevelType = LevelType.Buildup;

        else if (lastPlacedObject.levelType == LevelType.Buildup)
            nextLevelType = LevelType.Challenge;

        else if (lastPlacedObject.levelType == LevelType.Challenge)
            nextLevelType = LevelType.Calm;

        
    }



    // check if we need to increase a level
    bool NextLevel()
    {
        bool next = false;

        // The last stage is never left, so ActivateNextList cannot index past Levels.
        if (currentLevel + 1 < Levels.Count)                                                                 // not out of bounds
        {
            if (lastPlacedObject)                                                                            // first object is not null
            {
                // Uses the last placed piece, so the switch happens once pieces are laid past the
                // stage's end distance.
                if (lastPlacedObject.transform.position.x > Levels[currentLevel].levelEnd_Distance)          // check if position passed end distance of level
                {
                    next = true;
                }
            }
        }

        return next;
    }


}
