using UnityEngine;
using UnityEngine.UI;

public class getScore : MonoBehaviour
{
    public Text txtWan;
    public Text txtWanEnd;
    public int score;
    private GameObject Can;
    private int playerScore;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    void Update()
    {
        
    }

    
}
