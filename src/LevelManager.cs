using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public int noOfLines;
    public GameObject[] hintPoints;

    // Start is called before the first frame update
    void Start()
    {
        // Copies this level's line count into GameData for the win check in DrawLine.
        GameData.noOfLinesInLevel = noOfLines;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
