using UnityEngine;

public class forceMove : MonoBehaviour
{

    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        // Lives half a second, so at speed 10 it travels about 5 units.
        Destroy(this.gameObject,0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.right*speed*Time.deltaTime);
    }


}
