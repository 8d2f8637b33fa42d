using UnityEngine;

public class HR_TrafficCar : MonoBehaviour
{
    public float laneWidth = 4f;

    /// <summary>
    /// Sent by name by HR_PlayerHandler when the high beams light this car: one lane over, toward
    /// the road's centre line.
    /// </summary>
    void ChangeLines()
    {
        Vector3 pos = transform.position;
        pos.x += pos.x > 0f ? -laneWidth : laneWidth;
        transform.position = pos;
    }
}
