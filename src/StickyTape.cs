/*
 * Lays a tape as a polyline of anchor points ending at this object's position, bending it around
 * colliders and failing past maxLength. FixedUpdate pins a new anchor where a collider blocks the
 * way back to the newest anchor; Update moves the line's end and recomputes the length on the
 * in-game bar. Failure resets the tape and the quest.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickyTape : MonoBehaviour
{
    public LayerMask _CollisionMask = default(LayerMask);
    LineRenderer _lineRenderer;

    List<Vector3> _collisionPoints;
    public float maxLength = 300f;
    /// <summary>
    /// Newest fixed anchor; the raycast in FixedUpdate aims at it, and it starts at the object's
    /// position.
    /// </summary>
    Vector3 _lastPoint;

    Coroutine _castLine;

    /// <summary>
    /// Summed lengths of the segments between anchors; the live segment to the object is added on
    /// top in CalculateDistance.
    /// </summary>
    public float _lengthFixed = 0;
    public float TotalLength = 0;
    float _distance;
    Vector2 _direction;
    public bool isActive = false;
    public bool isDone = false;

    UI_InGame ui_ingame;

    private void Awake()
    {
        _collisionPoints = new List<Vector3>();
        _lineRenderer = GetComponent<LineRenderer>();
        _lastPoint = transform.position;
    }

    public void StartStickyTape()
    {
        if (ui_ingame == null)
        {
            ui_ingame = GameManager.gameManager.localCharacter.ui_ingame;
            ui_ingame._gameplayBar.gameObject.SetActive(true);
        }

        ResetTape();
        isActive = true;

        AddPoint_CurrentPosition();
    }

    void ResetTape()
    {
        isActive = false;
        isDone = false;
        TotalLength = 0;
        _lengthFixed = 0;
        _lastPoint = transform.position;
        _collisionPoints.Clear();
        _collisionPoints = new List<Vector3>();

        _lineRenderer.positionCount = 0;
        UpdateLine();
    }

    public void FinishTape()
    {
        isDone = true;
    }

    void FixedUpdate()
    {
        if (!isActive || isDone)
            return;

        _distance = Vector3.Distance(_lastPoint, transform.position);
        _direction = (_lastPoint - transform.position).normalized;

        // A hit means a collider lies between the object and its newest anchor, so the tape must
        // bend at the hit point; hits within 2 units are ignored.
        RaycastHit2D raycast = Physics2D.Raycast(transform.position, _direction, _distance, _CollisionMask);
        if (raycast.collider != null)
        {
            if (raycast.distance > 2f)
                AddPoint(raycast.point);
        }
    }

    void Update()
    {
        if (!isActive || isDone)
            return;

        UpdatePlayerPositionPoint();
        CalculateDistance();
    }

    public void AddPoint_CurrentPosition()
    {
        if (!isActive)
        {
            StartStickyTape();
            return;
        }

        AddPoint(transform.position);
    }

    public void AddPoint(Vector2 _newPoint)
    {
        if (!isActive)
        {
            StartStickyTape();
            return;
        }

        // The last entry holds the object's position, so the new anchor overwrites it and the
        // position is appended again below.
        if (_collisionPoints.Count > 0)
            _collisionPoints[_collisionPoints.Count - 1] = _newPoint;
        else
            _collisionPoints.Add(_newPoint);


        if (_collisionPoints.Count > 1)
        {
            float d = Vector3.Distance(_newPoint, _collisionPoints[_collisionPoints.Count - 2]);

            // Anchors closer than 2 units to the previous anchor add no length and do not become
            // _lastPoint.
            if (d < 2)
                return;

            _lengthFixed += d;
        }

        _lastPoint = _newPoint;
        _collisionPoints.Add(transform.position);

        UpdateLine();
    }

    void UpdateLine()
    {
        Vector3[] _pointsArray;

        if (_collisionPoints.Count > 0)
            _pointsArray = new Vector3[_collisionPoints.Count - 1];
        else
            _pointsArray = new Vector3[0];

        _pointsArray = _collisionPoints.ToArray();
        _lineRenderer.positionCount = _pointsArray.Length;
        _lineRenderer.SetPositions(_pointsArray);
    }

    void UpdatePlayerPositionPoint()
    {
        // Only the last line position follows the object each frame; anchors stay put until
        // UpdateLine rebuilds the array.
        _lineRenderer.SetPosition(_collisionPoints.Count - 1, transform.position);
    }

    void CalculateDistance()
    {
        if (_collisionPoints.Count > 1)
        {
            float d = Vector3.Distance(_collisionPoints[_collisionPoints.Count - 2], transform.position);
            // For example, anchors at (0,0) and (3,4) give _lengthFixed 5; with the object at
            // (3,10) the live segment is 6, so TotalLength is 11.
            TotalLength = _lengthFixed + d;

            if (ui_ingame == null)
            {
                ui_ingame = GameManager.gameManager.localCharacter.ui_ingame;
                ui_ingame._gameplayBar.gameObject.SetActive(true);
            }

            ui_ingame.AdjustGameplayBar(TotalLength, maxLength);
        }

        if (TotalLength > maxLength)
        {
            FailedState();
        }
    }

    void FailedState()
    {
        print("MAX LENGTH!!");
        isActive = false;
        ResetTape();
        ui_ingame.AdjustGameplayBar(TotalLength, maxLength);
        Pip_QuestController.Instance.ResetQuest();
    }
}
