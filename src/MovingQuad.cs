/*
 * Bends quad meshes sideways as a Player-tagged collider passes through this object's 2D trigger,
 * then eases them back. Each MeshFilter on this object or its children has a matching QuadMovement
 * entry holding its bend state. Entry records which side the player came from. Stay shears a mesh
 * once the player crosses that mesh's centre. Exit starts a coroutine that lerps the shear to zero
 * over about a second and then clears the state.
 */
using UnityEngine;
using System.Collections;

public class MovingQuad : MonoBehaviour {
	//This is all the parent bending power...
    private float _enterOffset = 0;
    private bool _isBending = false;
    private float _exitOffset = 0;
    private float offset;
    private float t;
    public float BEND_FACTOR = 5;
    public float MaxBend = 10;

    public MeshFilter[] ChildObjects;
    public QuadMovement[] ChildQuads;
    private float _collWidth;
    private bool _PlayerInRange = false;
    private float Range = 5;
    private void Start()
    {
        //Get all the children
        ChildObjects = this.gameObject.GetComponentsInChildren<MeshFilter>();
        ChildQuads = new QuadMovement[ChildObjects.Length];
        ResetKids();
        // Half the collider's width, used so that a normalized offset of one means a full
        // half-width.
        _collWidth = this.gameObject.GetComponent<Collider2D>().bounds.extents.x;
    }

    private void ResetKids()
    {
        for (int i = 0; i < ChildObjects.Length; i++)
        {
            
            ChildQuads[i]._IsBending = false;
            ChildQuads[i]._enterOffset = 0;
            ChildQuads[i]._exitOffset = 0;
            ChildQuads[i].offset = 0;
            ChildQuads[i].t = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            _PlayerInRange = true;
            for (int i = 0; i < ChildObjects.Length; i++)
            {
                ChildQuads[i]._enterOffset = col.transform.position.x - ChildObjects[i].transform.position.x;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            for (int i = 0; i < ChildObjects.Length; i++)
            {
                ChildQuads[i].offset = col.transform.position.x - ChildObjects[i].transform.position.x;
                // A sign change from the entry offset means the player has crossed this child's
                // centre; after that the child keeps bending until it is reset.
                if (ChildQuads[i]._IsBending || Mathf.Sign(ChildQuads[i]._enterOffset) != Mathf.Sign(ChildQuads[i].offset))
                {
                    ChildQuads[i]._IsBending = true;
                    ChildQuads[i].offset = ChildQuads[i].offset / _collWidth;
                    // With a half-width of 2 and the player 1 unit to the right, the offset is
                    // 0.5, so the shear is -0.5, opposite to the player's side.
                    ChildQuads[i]._exitOffset = -ChildQuads[i].offset;
                    setVertHorizontalOffset(ChildObjects[i], ChildQuads[i]._exitOffset);
                }
            }
        }
    }

    private void setVertHorizontalOffset(MeshFilter child, float offset)
    {
        Vector3[] newVertices = child.mesh.vertices;
        // Vertices 1 and 3 are set from the base x values 0.5 and -0.5 plus the same shift; for
        // example, a shear of -0.5 with factor 5 and scale 1 gives -2 and -3.
        offset = Mathf.Clamp(offset, -MaxBend, MaxBend);
        newVertices[1].x = ((0.5f) + (offset * BEND_FACTOR) / this.transform.localScale.x);
        newVertices[3].x = ((-0.5f) + (offset * BEND_FACTOR) / this.transform.localScale.x);
        child.mesh.vertices = newVertices;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            if (_PlayerInRange)
            {
                StartCoroutine("ResetToPotion"); 
            }
            _PlayerInRange = false;
        }
    }

    private IEnumerator ResetToPotion()
    {
        for (int i = 0; i < ChildObjects.Length; i++)
        {
            ChildQuads[i].t = 0;
            ChildQuads[i].offset = ChildQuads[i]._exitOffset;
        }
        // Every entry's t advances together, so entry 0 serves as the clock; Lerp clamps t, so the
        // last step lands on zero.
        while (ChildQuads[0].t< 1)
        {
            for (int i = 0; i < ChildObjects.Length; i++)
            {
                ChildQuads[i].t += Time.deltaTime;
                ChildQuads[i]._exitOffset = Mathf.Lerp(ChildQuads[i].offset, 0, ChildQuads[i].t);
                setVertHorizontalOffset(ChildObjects[i], ChildQuads[i]._exitOffset);
            }
            yield return 0;
        }
        ResetKids();
    }
}
