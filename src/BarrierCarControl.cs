/*
 * Hides some of a carriage's barriers at start: with one levelData entry per level it attaches to
 * the carriage and hides the barriers listed for the current level; otherwise it hides a random
 * selection.
 */
using UnityEngine;

public class BarrierCarControl : MonoBehaviour {

    public GameObject[] barrier;
    public string[] levelData;

	// Use this for initialization
	void Start ()
    {
        if(levelData.Length == GameData.totalLevel)
        {
            this.transform.parent = CarriageControl.GetInstance().transform;
            this.transform.localRotation = Quaternion.Euler(Vector3.zero);
            this.transform.localPosition = Vector3.zero;
            
            if(GameData.currentLevel > levelData.Length)
            {
                return;
            }
            
            // Entries are comma-separated 1-based barrier numbers with currentLevel counted from
            // 1, so "1,3" hides barrier[0] and barrier[2]; an empty entry hides none.
            if(levelData[GameData.currentLevel - 1].Length > 0)
            {
                string[] data = levelData[GameData.currentLevel - 1].Split(',');

                for(int i = 0; i < data.Length; i ++)
                {
                    barrier[int.Parse(data[i]) - 1].SetActive(false);
                }
            }
        }
        else
        {
            int tmpIndex = 0;

            for(int i = 0; i <= barrier.Length / 3; i ++)
            {
                // The maximum is excluded, so any barrier may be picked. Picks can repeat, so fewer
                // than Length / 3 + 1 may be hidden.
                tmpIndex = Random.Range(0, barrier.Length);

                // A pick that lands on a null slot hides nothing.
                if(barrier[tmpIndex] != null)
                {
                    barrier[tmpIndex].SetActive(false);
                }
            }
        }
	}
}
