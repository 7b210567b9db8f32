/*
 * Toggles the player's HUD panels. Opening the skill tree hides all four panels and then shows the
 * tree; closing shows all four and then hides the tree, so the call order decides the tree's final
 * state. ManageSkillBoard changes only the skill set, and dialoger uses it around conversations.
 */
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

    public void ManageActiveAnyUI(bool _active){
        skillTreeSystem.SetActive(_active);
        skillSetSystem.SetActive(_active);
        MenuButton.SetActive(_active);
        ChatSystem.SetActive(_active);
    }

    public void ManageSkillBoard(bool _active){
        skillSetSystem.SetActive(_active);
    }
}
