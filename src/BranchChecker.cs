using UnityEngine;

public class BranchChecker : MonoBehaviour
{
    private ReminderHolder RemHoldRef;
    private bool TBool;
    // Start is called before the first frame update
    void Start()
    {
        RemHoldRef = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //This manages all the checks on whether or not a minigame flag has been activated. Checks for Nodes that are relevant to these minigames
    public void BranchManager(GameObject CreatedBubble, VIDE_Data.VD2 data, int[] Nodes) {
        // Looks up the holder again in case Start has not run yet when the dialogue first calls
        // in.
        if (RemHoldRef == null) {
            RemHoldRef = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>();
        }
        Debug.Log ("CharacterController: " + data.nodeData.tag);
        //Checks for what node is relevant: in this case, if the node correpsonds to Samuel, checks below:
        if (data.nodeData.tag == "Samuel") {
            //Proceed to 5 songs if diplay ad known, proceed to 2 songs if not known
            if (data.nodeData.nodeID == 130 && ReminderHolder.FlagDatabase.ContainsKey("DownloadMinori")) {
                data.SetNode (Nodes[1]);
            } 
            //if displays cool doll, proceed to cool doll branch, if not doll branch, if neither, sanitation mode
            else if (data.nodeData.nodeID == 207 && ReminderHolder.FlagDatabase.ContainsKey("DollSent")) {
                Debug.Log ("Judging doll branch: " + RemHoldRef.DollJudgement);
                // A judgement of 2 and any value other than 1 both lead to Nodes[2]; only 1 leads
                // to Nodes[1].
                if (RemHoldRef.DollJudgement == 2) {
                    data.SetNode (Nodes[2]);
                } else if (RemHoldRef.DollJudgement == 1) {
                    data.SetNode (Nodes[1]);
                } else {
                    data.SetNode (Nodes[2]);
                }
            }
            //same as above, but for day 3
            else if (data.nodeData.nodeID == 141 && ReminderHolder.FlagDatabase.ContainsKey("DollSent_Day3")) {
                Debug.Log ("Judging 2nd doll branch: " + RemHoldRef.DollJudgement);
                // Only a judgement of 2 redirects; otherwise the dialogue continues unchanged.
                if (RemHoldRef.DollJudgement == 2) {
                    data.SetNode (Nodes[1]);
                }
            }
            //on Laguna's temper tantrum, proceed depending on if Day3Break is activated
            else if (data.nodeData.nodeID == 66 && ReminderHolder.FlagDatabase.ContainsKey("LagunaDay3End")) {
                data.SetNode (Nodes[1]);
            }
            else if (data.nodeData.nodeID == 82 && ReminderHolder.FlagDatabase.ContainsKey("BestDoll")) {
                data.SetNode (Nodes[1]);
            }
        } 
        //Proceed Andy dialogue depending on if chosen to download Egg Friend
        else if (data.nodeData.tag == "Andy") {
            if (data.nodeData.nodeID == 38 || data.nodeData.nodeID == 54) {
                if (ReminderHolder.FlagDatabase.ContainsKey("DownloadEggFriend")) {
                    data.SetNode (Nodes[1]);
                }
            }
        }
        //proceed to Laguna Day 3 conversation if Samuel Day 3 and Laguna's Day 2 have been cleared
        else if (data.nodeData.tag == "Laguna") {
            // With Pixelle set, node 206 branches only if PixelleDay3End is also set; without
            // Pixelle, it branches only if PixelleDay3End is absent.
            if (ReminderHolder.FlagDatabase.ContainsKey("Pixelle")) {
                if (data.nodeData.nodeID == 206 && ReminderHolder.FlagDatabase.ContainsKey("SamuelDay3Break") && ReminderHolder.FlagDatabase.ContainsKey("PixelleDay3End")) {
                    data.SetNode(Nodes[1]);
                }
            } else if (data.nodeData.nodeID == 206 && ReminderHolder.FlagDatabase.ContainsKey("SamuelDay3Break") && !ReminderHolder.FlagDatabase.ContainsKey("PixelleDay3End")) {
                Debug.Log ("Contains correct keys");
                data.SetNode (Nodes[1]);
            } else {
                Debug.Log ("Contains no keys");
            }
            // Checked separately from the node 206 test, so it runs whichever path the code above
            // took.
            if (ReminderHolder.FlagDatabase.ContainsKey("EggRecord") && data.nodeData.nodeID == 69) {
                data.SetNode(Nodes[1]);
            }
        }
        //Differentiates between the Medium and Maximum fanfic, to give the p47 song accordingly
        else if (data.nodeData.tag == "Jenni") {
            if (data.nodeData.nodeID == 72) {
                // Fanfic_Med is checked first, so it wins if both fanfic flags are present.
                if (ReminderHolder.FlagDatabase.ContainsKey("Fanfic_Med")) {
                    data.SetNode (Nodes[1]);
                } 
                else if (ReminderHolder.FlagDatabase.ContainsKey("Fanfic_Max")) {
                    data.SetNode (Nodes[2]);
                }
            }
        }
        //Laguna and prplsqrl are tricky, because Laguna has extra nodes relevant to prplsqrl's name choice:
        //And vice versa
        else if (data.nodeData.tag == "prplsqrl") {
            if (data.nodeData.nodeID == 150 && ReminderHolder.FlagDatabase.ContainsKey("SamuelDay3Break") && ReminderHolder.FlagDatabase.ContainsKey("LagunaDay3End")) {
                data.SetNode(Nodes[1]);
            }
            // Also checked independently of node 150. RP_Wing takes priority over RP_Glitter, and
            // with neither flag set the node is left unchanged.
            if (data.nodeData.nodeID == 66 || data.nodeData.nodeID == 112 || data.nodeData.nodeID == 1 || data.nodeData.nodeID == 28) {
                Debug.Log ("Checking name");
                if (ReminderHolder.FlagDatabase.ContainsKey("RP_Wing")) {
                    data.SetNode(Nodes[1]);
                } else if (ReminderHolder.FlagDatabase.ContainsKey("RP_Glitter")) {
                    Debug.Log ("Contains Glitter");
                    data.SetNode(Nodes[2]);
                }
            }

            
        } 
        //John has two branches: depending on if Pixelle or Track44 has been chosen
        else if (data.nodeData.tag == "John") {
            Debug.Log ("Checking John's branches");
            if (data.nodeData.nodeID == 126 && ReminderHolder.FlagDatabase.ContainsKey("Pixelle")) {
                data.SetNode(Nodes[1]);
            }
            else if (data.nodeData.nodeID == 8 && ReminderHolder.FlagDatabase.ContainsKey("Track44")) {
                Debug.Log ("Branching to Lain");
                data.SetNode(Nodes[1]);
            }
        }
        else if (data.nodeData.tag == "Alex") {
            if (data.nodeData.nodeID == 23 && ReminderHolder.FlagDatabase.ContainsKey("Track44")) {
                data.SetNode(Nodes[1]);
            }
        }
    }
}
