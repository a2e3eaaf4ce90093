/*
 * Pools particle-effect objects by tag. A request takes the first stored instance with that tag
 * or, failing that, instantiates the first prefab in Prefab_List_FX that has it. Placing an effect
 * moves it, activates it, turns emission on and adds it to the active list. Each LateUpdate,
 * active systems that have stopped playing have emission turned off, move back to storage and are
 * deactivated. Start warms the pool by placing instances at y -2000, out of view, so they return
 * to storage once they finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class FX_Manager : MonoBehaviour
{

    #region PreLoad

    void Start()
    {
        // Pool the items
        FX_PreLoad(4, "FX_Pickup");
        FX_PreLoad(1, "FX_ToPaper_Blue");
        FX_PreLoad(1, "FX_HitWall");
    }

    public void FX_PreLoad(int number, string tag)
    {
        // Each placement here is a separate instance, since none goes back to storage until it
        // stops playing.
        for (int i = 0; i < number; i++)
        {
            FX_Placement(tag, new Vector3(0, -2000, 0));
        }
    }
    #endregion

    
    public List<ParticleSystem> Prefab_List_FX;
    public List<ParticleSystem> Prefab_Storage_FX;
    public List<ParticleSystem> Prefab_Active_FX;

    #region PARTICLE
    //Placement
    public GameObject FX_Placement(string Tag, Vector3 pos)
    {

        GameObject FX = FX_GetFX(Tag);
        if (FX == null)
        {
            // An unknown tag logs a message and returns null.
            print("Cant find FX with tag: " + Tag);
            return null;
        }
        
        Prefab_Active_FX.Add(FX.GetComponent<ParticleSystem>());
        FX.transform.position                  = pos;
        FX.SetActive(true);
        FX.GetComponent<ParticleSystem>().enableEmission = true;
        return FX;
    }

    public void FX_Collect(Vector3 pos, string _amount)
    {

        GameObject FX      = FX_GetFX("FX_Pickup");

        ParticleSystem ps  = FX.GetComponent<ParticleSystem>();
        Prefab_Active_FX.Add(ps);
        FX.transform.position = pos;
        FX.SetActive(true);
        ps.enableEmission     = true;
        // Any component on the effect with a SetAmount method receives the text; with
        // DontRequireReceiver, an effect without one raises no error.
        FX.SendMessage("SetAmount", _amount, SendMessageOptions.DontRequireReceiver);
    }


    //Get FX
    GameObject FX_GetFX(string tag)
    {
        //check if this object is not in storage already
        if (Prefab_Storage_FX.Count > 0)
        {
            for (int i = 0; i < Prefab_Storage_FX.Count; i++)
            {
                if (Prefab_Storage_FX[i].CompareTag(tag))
                {
                    GameObject FX = Prefab_Storage_FX[i].gameObject;
                    // Removed from storage before it is returned, so the same instance isn't
                    // handed out twice.
                    Prefab_Storage_FX.RemoveAt(i);
                    return FX;
                }
            }
        }

        //Create new Prefab
        for (int i = 0; i < Prefab_List_FX.Count; i++)
        {
            if (Prefab_List_FX[i].CompareTag(tag))
            {
                GameObject FX = Instantiate<GameObject>(Prefab_List_FX[i].gameObject);
                if (FX != null)
                {
                    return FX;
                }
                return null;
            }

        }
        return null;

    }

    //Store free Particle in Storage
    void FX_StoreFX(GameObject FX)
    {
        ParticleSystem ps = FX.GetComponent<ParticleSystem>();
        ps.enableEmission = false;
        Prefab_Active_FX.Remove(ps);
        Prefab_Storage_FX.Add(ps);
        FX.SetActive(false);
    }


    void LateUpdate()
    {
        if (Prefab_Active_FX.Count > 0) Check_FXs();
    }

    void Check_FXs( )
    {
        for (int i = 0; i < Prefab_Active_FX.Count; i++)
        {

            // A system that keeps playing, such as a looping one, stays in the active list and is
            // not returned to storage.
            if (!Prefab_Active_FX[i].isPlaying )
            {
                FX_StoreFX(Prefab_Active_FX[i].gameObject);
            }
        }
    }




    #endregion
}
