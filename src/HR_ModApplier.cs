using UnityEngine;

/// <summary>Required by HR_PlayerHandler; nothing calls it, so it holds nothing.</summary>
public class HR_ModApplier : MonoBehaviour
{
}
