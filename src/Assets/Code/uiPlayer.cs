using UnityEngine;

public class uiPlayer : MonoBehaviour
{
    public GameObject skillTreeSystem;
    public GameObject skillSetSystem;
    public GameObject MenuButton;
    public GameObject ChatSystem;

    public void OpenSkillTreeSystem(){
        ManageActiveAnyUI(false);
        skillTreeSystem.SetActive(true);
    }

    public void CloseSkillTreeSystem(){
        ManageActiveAnyUI(true);
        skillTreeSystem.SetActive(false);
    }

    public void ManageActiveAnyUI(bool _bool){
        skillTreeSystem.SetActive(_bool);
        skillSetSystem.SetActive(_bool);
        MenuButton.SetActive(_bool);
        ChatSystem.SetActive(_bool);
    }

    public void ManageSkillBoard(bool _bool){
        skillSetSystem.SetActive(_bool);
    }
}
