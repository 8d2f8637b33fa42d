/*
 * A trigger zone that moves PatternManager to the next pattern when the player car enters it.
 */
using UnityEngine;

public class PatternController : MonoBehaviour {

    #region EVENT_DELEGATES
    #endregion

    #region PUBLIC_VARIABLES
    #endregion

    #region SERIALIZE_VARIABLES
    #endregion

    #region PRIVATE_VARIABLES
    #endregion

    #region PROPERTIES_METHODS
    #endregion

    #region DELAGATE_CALLBACKS
    #endregion

    #region INBUILT_CALLBACKS
    void Start () {
    }

    /// <summary>
    /// Disabling the BoxCollider after the first PlayerCar hit makes each trigger advance the
    /// pattern only once.
    /// </summary>
    void	OnTriggerEnter(Collider other)
    {
        switch(other.tag)
        {
        case "PlayerCar":
            PatternManager.Instance.SetToNextPattern();
            transform.gameObject.GetComponent<BoxCollider>().enabled = false;
            break;
        }
    }
    #endregion

    #region PUBLIC_METHODS
    #endregion
    #region PRIVATE_METHODS
    #endregion
}
