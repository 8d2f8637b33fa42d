using UnityEngine;

	public class CarSelection : MonoBehaviour {

		public GameObject[] AllButtons;
		public static CarSelection Obj;
		// Use this for initialization
		void Awake () 
		{	
			Obj = this;
		}
	
		void Start()
		{
		
		}
	
		void OnEnable()
		{
		    
			for(int i = 0;i<AllButtons.Length;i++)
			{
				// Replays on every enable; buttons rise from y -1000, each 0.1 s after the
				// previous (fourth at 0.3 s).
				iTween.MoveFrom(AllButtons[i] ,iTween.Hash("y" ,-1000 ,"time" ,0.2 ,"delay" ,0.1*i));
			}
		}
	
		// Update is called once per frame
		void Update () {
		
		}
		
		public void UnLockAllCars()
		{
		    
		}
	
	}
