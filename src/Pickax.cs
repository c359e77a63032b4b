/*
 * Adds a crystal's Hit result to the miner's score on a left click while touching it.
 */
using UnityEngine;

public class Pickax : MonoBehaviour {
    public Miner miner;
    void OnTriggerStay(Collider other)
    {
        if (Input.GetMouseButtonDown(0) && other.CompareTag("Crystal"))
            miner.Score += other.GetComponent<Crystal>().Hit();
    }
}
