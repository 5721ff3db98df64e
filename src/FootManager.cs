/*
 * Logs trigger and collision contacts with objects tagged Building as they begin, persist and end,
 * and ignores every other tag.
 */
using UnityEngine;

public class FootManager : MonoBehaviour {


    #region Collider and collision functions

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Building")
            print(" Trigger Enter name : " + other.name);
    }
    /// <summary>
    /// Stay callbacks run on each physics step while contact lasts, so one long contact can print
    /// many lines.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Building")
            print(" Trigger stay name : " + other.name);
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Building")
            print(" Trigger exit name : " + other.name);
    }
    /// <summary>
    /// Collision callbacks print the same Trigger wording as the trigger callbacks, so the log
    /// alone does not show which kind of contact happened.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if(other.collider.tag == "Building")
            print(" Trigger Enter name : " + other.collider.name);
    }
    private void OnCollisionStay(Collision other)
    {
        if(other.collider.tag == "Building")
            print(" Trigger stay name : " + other.collider.name);
    }
    private void OnCollisionExit(Collision other)
    {
        if(other.collider.tag == "Building")
            print(" Trigger exit name : " + other.collider.name);
    }

    #endregion
}
