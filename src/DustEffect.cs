/*
 * While the parent FlightControlled is in flight, casts two rays each frame toward the side chosen
 * by UpDown's sign, one tilted by 0.4 on x and one straight, up to FX_Distance against mask. A hit
 * by the tilted ray wins over the straight one. The particle object is moved to the hit point, the
 * vector from the character to that point goes into CounterForce_Top or CounterForce_Bottom, and
 * emission switches on 0.1 s later. With no hit, or outside flight, emission is switched off.
 */
using UnityEngine;

public class DustEffect : MonoBehaviour
{

    public GameObject ParticleObject;
    private GameObject activeFX;
    private ParticleSystem particle;
    public FlightControlled parentObject;
    private CollType effectType;
    private enum CollType
    {
        Rock,
        Grass,
        Treetop,
        Obstacle,
    }

    private bool isOn;

    private ParticleSystem.EmissionModule em;

    /// <summary>
    /// Sign selects the ray side and the field written: positive casts upward and writes
    /// CounterForce_Top, zero or negative writes CounterForce_Bottom.
    /// </summary>
    public int UpDown = 1;
    /// <summary>
    /// -1 sets every bit, so by default the rays hit all layers.
    /// </summary>
    public LayerMask mask = -1;
    public float FX_Distance = 6.0f;

    void Awake()
    {
        particle = ParticleObject.GetComponent<ParticleSystem>();
    }

    // Use this for initialization
    void Start()
    {
        // EmissionModule is a handle onto the particle system, so toggling em.enabled later
        // switches that system's emission.
        em = particle.emission;
        DisableEffect();
    }

    // Update is called once per frame
    void Update()
    {
        if (parentObject.flightState == FlightControlled.Flight_States.flight)
        {
            Vector2 direction = new Vector2(0.4f, UpDown);
            Vector2 direction_Normal = new Vector2(0, UpDown);
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, FX_Distance, mask);
            RaycastHit2D hit_normal = Physics2D.Raycast(transform.position, direction_Normal, FX_Distance, mask);

            if (hit.collider != null || hit_normal.collider != null)
            {
                    
                float angle             = 0.0f;


                if (hit.collider != null) 
                {
                   
                    angle = Vector2.Angle(hit.normal, direction);

                    SetType(hit.collider);

                    if (activeFX)
                    {
                        activeFX.transform.position = hit.point;
                       
                    }
                    
                    if (UpDown > 0)
                    {
                        // The force is the raw offset from the character to the hit point, so its
                        // length grows with the distance to the surface.
                        parentObject.CounterForce_Top = hit.point - (Vector2)parentObject.transform.position;
                    }
                    else
                    {
                        parentObject.CounterForce_Bottom = hit.point - (Vector2) parentObject.transform.position;
                    }
                }
                else
                {
                    angle = Vector2.Angle(hit_normal.normal, direction_Normal);
                    SetType(hit_normal.collider);

                    if (activeFX) 
                    {
                        activeFX.transform.position = hit_normal.point;
                        
                    }

                    if (UpDown > 0)
                    {
                        parentObject.CounterForce_Top = hit_normal.point - (Vector2)parentObject.transform.position;
                    }
                    else
                    {
                        parentObject.CounterForce_Bottom = hit_normal.point - (Vector2)parentObject.transform.position;
                    }
                }
                    

                    // Emission starts 0.1 s after contact, and only if SetType has chosen an
                    // effect for this surface.
                    if (!isOn && activeFX) Invoke("EnableEffect", 0.1f);
                
            }
            else
            {
               if (isOn) DisableEffect();
            }
        }
        else
        {
            if (isOn) DisableEffect();
        }
    }

    void SetType(Collider2D coll)
    {
        // Surfaces tagged NoEffect stop the dust and leave no effect to start, but the counter force
        // above has already been set for them.
        if (coll.CompareTag("NoEffect")) {
            activeFX = null;
            if (isOn) DisableEffect();
            return;
        }
              
            // Every surface not tagged NoEffect is treated as an Obstacle and uses the single
            // ParticleObject.
            effectType     = CollType.Obstacle;
            activeFX       = ParticleObject;
                

    }

    #region Effects On/Off

    void EnableEffect()
    {
        DisableAll();
        // isOn marks emission as running; Update checks it before scheduling the start or
        // switching off.
        isOn            = true;
        em.enabled = true;
    }

    void DisableEffect()
    {
        isOn           = false;
        DisableAll();
         
    }

    void DisableAll(   )
    {
        em.enabled  = false;
        
    }
    #endregion
}
