// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DRooms (ProCamera2D): the start fills
// Rooms; EnterRoom moves the camera into the room over its TransitionDuration (at once without a
// transition), raising OnStartedTransition and then OnFinishedTransition with (current, previous)
// room indexes, and afterwards keeps the camera's view inside the room.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    /// <summary>
    /// This stub's Room holds only an ID, a rectangle and a duration, while ProCamera2D's Room also
    /// carries an ease type and zoom settings.
    /// </summary>
    [Serializable]
    public class Room
    {
        public string ID = "";
        public Rect Dimensions = new Rect(0f, 0f, 10f, 10f);
        public float TransitionDuration = 1f;
    }

    [Serializable]
    public class RoomEvent : UnityEvent<int, int> { }

    /// <summary>
    /// Here a room is entered only by an EnterRoom call, while ProCamera2D's ProCamera2DRooms can
    /// also switch rooms by itself when the camera's targets move into another room.
    /// </summary>
    public class ProCamera2DRooms : MonoBehaviour
    {
        public List<Room> Rooms = new List<Room>();
        public RoomEvent OnStartedTransition = new RoomEvent();
        public RoomEvent OnFinishedTransition = new RoomEvent();

        int currentRoomIndex = -1, previousRoomIndex = -1;
        float transitionTime = -1f, transitionDuration;
        Vector3 transitionStart;

        public int CurrentRoomIndex { get { return currentRoomIndex; } }
        public Room CurrentRoom { get { return currentRoomIndex >= 0 && currentRoomIndex < Rooms.Count ? Rooms[currentRoomIndex] : null; } }

        public void EnterRoom(string roomID, bool useTransition = true)
        {
            int index = Rooms.FindIndex(r => r.ID == roomID);
            if (index < 0) { Debug.LogError("Can't find room with ID: " + roomID); return; }
            EnterRoom(index, useTransition);
        }

        public void EnterRoom(int roomIndex, bool useTransition = true)
        {
            if (roomIndex < 0 || roomIndex > Rooms.Count - 1) { Debug.LogError("Can't find room with index: " + roomIndex); return; }
            if (roomIndex == currentRoomIndex) return;
            previousRoomIndex = currentRoomIndex;
            currentRoomIndex = roomIndex;
            ProCamera2D pc = GetComponent<ProCamera2D>() ?? ProCamera2D.Instance;
            pc.rooms = this;
            transitionStart = pc.transform.position;
            transitionDuration = useTransition ? Rooms[roomIndex].TransitionDuration : 0f;
            transitionTime = 0f;
            OnStartedTransition.Invoke(currentRoomIndex, previousRoomIndex);
        }

        /// <summary>Called by ProCamera2D each LateUpdate with the position it follows to.</summary>
        internal Vector3 OverridePosition(float deltaTime, Vector3 position)
        {
            Room room = CurrentRoom;
            if (room == null) return position;
            Vector3 inRoom = Clamp(position, room.Dimensions);
            if (transitionTime < 0f) return inRoom;
            transitionTime += deltaTime;
            if (transitionTime < transitionDuration)
                return Vector3.Lerp(transitionStart, inRoom, ProCamera2D.Ease(transitionTime / transitionDuration, 0));
            transitionTime = -1f;
            OnFinishedTransition.Invoke(currentRoomIndex, previousRoomIndex);
            return inRoom;
        }

        Vector3 Clamp(Vector3 p, Rect r)
        {
            Camera c = GetComponent<Camera>() ?? Camera.main;
            float halfH = c != null ? c.orthographicSize : 0f, halfW = c != null ? c.orthographicSize * c.aspect : 0f;
            p.x = r.width <= 2f * halfW ? r.x + r.width * 0.5f : Mathf.Clamp(p.x, r.x + halfW, r.x + r.width - halfW);
            p.y = r.height <= 2f * halfH ? r.y + r.height * 0.5f : Mathf.Clamp(p.y, r.y + halfH, r.y + r.height - halfH);
            return p;
        }
    }
}
