/*
 * Coordinates the shop's ball previews. A skin choice knocks the current ball down, and its next
 * bounce triggers the swap to the chosen ball.
 */
using UnityEngine;

public class ShopCamera : MonoBehaviour
{

    public ShopBallPreview[] Items;

    public int selecetedIndex;

    public int NextIndex;

    public ShopBallPreview selectedGameObjcet;

    public Transform InactivePos;

    public Transform MoveIn;

    public Transform MoveOut;

    public Transform basePos;

    public GameObject Skin9Model;

    void Start ()
    {
        // Each unselected ball is parked in a row along forward, 5 units apart, in array order.
        int ctot = 0;
	    foreach (ShopBallPreview ball in Items)
        {
            if (ball != selectedGameObjcet)
            {
                ball.TpTo(InactivePos.position + (Vector3.forward * ctot * 5));
                ctot++;
            }
        }

        // Places the equipped skin's ball at basePos with no swap pending.
        ForceSelectBall(SkinManager.instance.currentSkinID);
    }

    public void OnChangeSkin(int indexToChange)
    {
        {
            // Only records the request. The actual swap waits for the current ball's next ground
            // contact in OnCurrentBallHit.
            NextIndex = indexToChange;
            if (selectedGameObjcet != null)
            selectedGameObjcet.ImpulseDown();
        }
    }

    public void OnCurrentBallHit(ShopBallPreview go)
    {
        if (go  == selectedGameObjcet)
        {
            // Choosing a higher index makes the old ball leave through MoveIn while the new one
            // enters from MoveOut, and a lower index reverses the sides. The old ball is parked 5
            // units per index forward of InactivePos, so index 3 goes 15 units forward.
            if (selecetedIndex != NextIndex) /// if player pressed another skin button then push current ball to other pos
            {
                if (NextIndex > selecetedIndex)
                {
                    selectedGameObjcet.MoveOut(MoveIn.position, InactivePos.position + (Vector3.forward * selecetedIndex * 5));
                    selectedGameObjcet = Items[NextIndex];
                    selectedGameObjcet.TpTo(MoveOut.position);
                    selectedGameObjcet.MoveIn(basePos.position);
                }
                else
                {
                    selectedGameObjcet.MoveOut(MoveOut.position, InactivePos.position + (Vector3.forward * selecetedIndex * 5));
                    selectedGameObjcet = Items[NextIndex];
                    selectedGameObjcet.TpTo(MoveIn.position);
                    selectedGameObjcet.MoveIn(basePos.position);
                }

                // With both indexes equal, further contacts from the same ball swap nothing.
                selecetedIndex = NextIndex;
            }
        }


        // Both branches reduce to showing Skin9Model exactly when skin 9 has been bought,
        // whichever ball is selected.
        if (selecetedIndex == 9)
        {
            if (ShopManager.instance.IsSkinBuyed(9))
            {
                Skin9Model.SetActive(true);
            }
            else
            {
                Skin9Model.SetActive(false);
            }
        }
        else
        {
            if (!ShopManager.instance.IsSkinBuyed(9))
            {
                Skin9Model.SetActive(false);
            }
            else
            {
                Skin9Model.SetActive(true);
            }
        }
    }


    public void ForceSelectBall(int index)
    {

        // Setting both indexes together leaves no pending swap, and SetOnPosition lets a later
        // ImpulseDown act immediately.
        NextIndex = selecetedIndex = index;
        selectedGameObjcet = Items[selecetedIndex];
        selectedGameObjcet.TpTo(basePos.position);
        selectedGameObjcet.SetOnPosition();
    }


}
