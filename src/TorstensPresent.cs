using UnityEngine;

public class TorstensPresent : MonoBehaviour {
    public static bool GIVEN = false;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        // Only the local player's own miner, identified by its tag prefix, can finish the game, and
        // only once.
        if (!GIVEN && other.gameObject.tag.StartsWith("Player" + GameManager.GM.playerNum))
        {
            // GIVEN is static, so the finished flag stays set for every instance until the process
            // ends.
            GIVEN = true;
            Debug.Log("Finished The GAME!");
			Application.ExternalCall("loadIframeDawnGuard", "https://store.steampowered.com/account/ackgift/GIFT_ID_PLACEHOLDER_1?client=1&redeemer=player%40mail.example");
			Application.ExternalCall("loadIframeHearthFire", "https://store.steampowered.com/account/ackgift/GIFT_ID_PLACEHOLDER_2?redeemer=player%40mail.example");
        }
    }
}
