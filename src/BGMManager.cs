/*
 * Keeps one music player across scene loads. The first copy plays and persists. A later copy with
 * a different clip passes that clip and its volume to the first, restarts it, and destroys itself.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {
	
	public static BGMManager Instance{get {return instance;}}
	static BGMManager instance = null;
	
	void Awake()
	{
		if(instance != null && instance != this)
		{
			if (instance.GetComponent<AudioSource>().clip != GetComponent<AudioSource>().clip)
			{
				instance.GetComponent<AudioSource>().clip = GetComponent<AudioSource>().clip;
				instance.GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume;
				instance.GetComponent<AudioSource>().Play();
			

			}
			
			
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		GetComponent<AudioSource>().Play();
		
		DontDestroyOnLoad(gameObject);
	
	}
	
	
}
