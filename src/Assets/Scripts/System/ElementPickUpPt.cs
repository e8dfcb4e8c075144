/*
 * Trigger that calls PickUpAct each time an object named exactly Rider enters.
 */
using UnityEngine;

public class ElementPickUpPt : MonoBehaviour {

    public bool isPeople;

    public System.Action PickUpAct;

    public void Init(System.Action pickUpAct)
    {
        PickUpAct = pickUpAct;
    }

    public void SetIsPeople(bool isPeople)
    {
        this.isPeople = isPeople;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name != "Rider")
        {
            return;
        }
        // Init must run first; an unset PickUpAct throws here.
        PickUpAct.Invoke();
    }
}
