/*
 * Reshuffles the map on release, passing MapController a random integer from 0 to 99999.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonShuffle : MonoBehaviour
{
	void Start ()
    {
        GetComponent<GenericButton>().releaseHandler += Shuffle;
	}

    private void Shuffle(int buttonID)
    {
        MapController.Instance().Shuffle(Random.Range(0, 100000));
    }
}
