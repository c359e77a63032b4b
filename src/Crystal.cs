using UnityEngine;

public class Crystal : MonoBehaviour {
	
	public enum Type { Red,Green,Blue }
	public Type crystalType = Type.Blue;
	
	public int goldValue;
	public int hitPoints;
	
	public AudioClip[] hit;
	
	//defines how many swings with a pickaxe are needed to crack a crystal completely 
	public int Hit(){
		if(hit.Length<=0){
			Debug.LogWarning("Hit Sounds Missing, needs at least one!");
		}
		AudioSource.PlayClipAtPoint(hit[Random.Range(0,hit.Length)],transform.position);
		hitPoints--;
		if(hitPoints < 1){
			gameObject.SetActiveRecursively(false);
			return goldValue;
		}
		return 0;
	}
}
