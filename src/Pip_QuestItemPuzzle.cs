/*
 * A puzzle objective that also draws a sticky tape. Each trigger adds the objective's position as
 * a tape point until the tape is done, and its particles stop when triggered and resume when it is
 * reactivated.
 */
using UnityEngine;
using Selmelin;

public class Pip_QuestItemPuzzle : Pip_QuestItem
{
    private ParticleSystem ps;
    private ParticleSystem.EmissionModule _emit;
        
    void Awake()
    {
        ps = GetComponent<ParticleSystem>();

    }

    public override void TriggeredByPlayer()
    {
        if (_isActive == false)
        {
            return;
        }

        // Triggers are ignored once the tape is done.
        if (!GameManager.gameManager.localCharacter._stickyTape.isDone)
        {
            GameManager.gameManager.localCharacter._stickyTape.isActive = true;
            
            base.TriggeredByPlayer();

            GameManager.gameManager.localCharacter._stickyTape.AddPoint(transform.position);

            ps.enableEmission = false;
        }
    }

    public override void SetActiveState(bool _active)
    {
        base.SetActiveState(_active);
        if(_active)
        {
            if(ps != null)
            {
                ps.enableEmission = true;
            }
           
        }    
    }
}
