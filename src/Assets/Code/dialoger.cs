/*
 * Runs an NPC conversation for the local player. Entering the trigger shows a prompt, Space opens
 * the dialog and freezes the player's movement, each further Space advances one line, and after
 * the last line the dialog closes and the saved speed is restored. Lines are typed out one
 * character at a time while a sound plays. The trigger and input checks only respond to a player
 * whose PhotonView is local.
 */
using TMPro;
using UnityEngine;
using System.Collections;
using Photon.Pun;


public class dialoger : MonoBehaviour
{
    public string NPC_name;
    /// <summary>
    /// The local player currently in range; while null, Update ignores input.
    /// </summary>
    private Collider2D targetCol = null;

    private bool isTalking = false;
    private int currentLine = 0;
    public string[] contentText;

    public GameObject dialogCanvas;

    /// <summary>
    /// Speed saved when the dialog opens, so CloseDialog can restore it after movement is set to
    /// zero.
    /// </summary>
    private float playerSpeed;

    public AudioSource dialogSoundEffect;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player" && !isTalking && col.GetComponent<PhotonView>().IsMine)
        {
            dialogCanvas.SetActive(true);
            targetCol = col;
        }
    }
      
    private void Update() {
        if(!dialogCanvas.activeSelf) return;

        if(targetCol == null) return;
        if(!targetCol.GetComponent<PhotonView>().IsMine) return;
        if(Input.GetKeyDown(KeyCode.Space)){
            if(!isTalking){
                print("pressed Spacebar");
                playerSpeed = targetCol.GetComponent<movement>().speed;
                targetCol.GetComponent<movement>().speed = 0;
                isTalking = true;
                OpenDialog(targetCol.gameObject);
                
            }else{
               
                // Advances while another line remains: with 3 lines, presses move 0 to 1 to 2, and
                // the next press closes the dialog.
                if(currentLine < contentText.Length-1){
                    currentLine +=1;
                    displayContentText(contentText[currentLine]);
                }else{
                    CloseDialog();
                }
            }
            
        }

    }

    private void OnTriggerExit2D(Collider2D col) {
        if(col.tag == "Player" && col.GetComponent<PhotonView>().IsMine){
            dialogCanvas.SetActive(false);
            targetCol = null;
        }
    }

    public void displayContentText(string _contentLine){
        // Stopping the running typewriter first keeps two coroutines from writing the text field
        // at once when Space is pressed mid-line.
        StopAllCoroutines();
        StartCoroutine(typeContentText(_contentLine));
    }

    public void OpenDialog(GameObject player){
        print("Open Dialog!");
        player.GetComponent<uiPlayer>().ManageSkillBoard(false);
        dialogCanvas.transform.Find("pressSpaceText").gameObject.SetActive(false);
        dialogCanvas.transform.Find("Frame").gameObject.SetActive(true);
        

        var board = dialogCanvas.transform.Find("Frame").Find("board").gameObject ;
        board.transform.Find("NameText").GetComponent<TextMeshProUGUI>().text = NPC_name;
        
        
            // Starts at currentLine, which CloseDialog resets to 0.
            displayContentText(contentText[currentLine]);
        
    }

    public void CloseDialog(){
        targetCol.GetComponent<uiPlayer>().ManageSkillBoard(true);
        dialogCanvas.transform.Find("pressSpaceText").gameObject.SetActive(true);
        // Resetting here makes the next conversation begin at the first line.
        currentLine = 0;
        isTalking = false;
        targetCol.GetComponent<movement>().speed = playerSpeed;
        dialogCanvas.SetActive(false);
        dialogCanvas.transform.Find("Frame").gameObject.SetActive(false);
        
    }

    private IEnumerator typeContentText(string _contentLine){
        string _result = "";
        
        dialogSoundEffect.Play();
        // Adds one character every 0.06 seconds, so a 50-character line takes about 3 seconds to
        // appear.
        for(int i=0;i < _contentLine.Length;i++ ){
            _result += _contentLine[i].ToString();
            var board = dialogCanvas.transform.Find("Frame").Find("board").gameObject ;
            board.transform.Find("ContentText").GetComponent<TextMeshProUGUI>().text = _result;
            yield return new WaitForSeconds(0.06f);
        }
        dialogSoundEffect.Stop();

    }
}
