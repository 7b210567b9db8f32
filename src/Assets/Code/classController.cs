/*
 * Holds per-class stats and skill-tree prefabs, and places the skill tree of the class whose name
 * matches under the content container. If several entries share the name, each one is
 * instantiated; if none match, nothing is created.
 */
using System;
using UnityEngine;

[Serializable]
public struct classStruct{
    public string ClassName;
    public float maxStamina;
    public float[] maxHp;
    public float[] maxAp;
    public float[] maxSp;
    public GameObject skilltree;
}


public class classController : MonoBehaviour
{
    public classStruct[] classes;

    public GameObject contentOfSkillTree;

    public playerSetup Player;

    public void setContentOfSkillTree(string _className){
        foreach(classStruct currentClass in classes){
            if(currentClass.ClassName == _className){
               Instantiate(currentClass.skilltree, contentOfSkillTree.transform);

            }
        }
    }

}
