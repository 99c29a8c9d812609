using UnityEngine;

public class CollectableFollowPlayer : MonoBehaviour {

    public GameObject currentPlayer;
     
	// Use this for initialization
	void Awake () {
        // Needs an object tagged "GameManager" with a player body when Awake runs, otherwise this
        // throws.
        currentPlayer = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CurrentPlayer.Body.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
        // Only the x position follows the player. The y and z set in the scene are kept.
        if (currentPlayer == null) return;
        Vector3 newPos = transform.position;
        newPos.x = currentPlayer.transform.position.x;
        transform.position = newPos;
	}
}
