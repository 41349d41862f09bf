using UnityEngine;

public class Achievement_Manager : MonoBehaviour
{
    public int AchievementType;
    // Start is called before the first frame update
    void Start()
    {
        // Cases 0 to 2 do nothing yet; any other value falls through the switch without effect.
        switch (AchievementType)
        {
            //Desktop ones
            case 0:
            break;
            //Day ones
            case 1:
            break;
            //Tiny Tasks
            case 2:
            break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
