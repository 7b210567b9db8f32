/*
 * Moves the locally owned player from raw horizontal and vertical input while its chat field is
 * not focused. It passes the input, and a speed of 1 when moving or 0 when idle, to the animator.
 */
using UnityEngine;

public class movement : MonoBehaviour
{
    private Rigidbody2D rb;

    private Photon.Pun.PhotonView pv;

    public float speed;

    public Animator animator;



    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        pv = GetComponent<Photon.Pun.PhotonView>();

        if(pv.IsMine){
            GetComponent<movement>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(pv.IsMine && !GetComponent<playerSetup>().ifTyping()){
            move();
        }
    }

    private void move(){
        var _moveX = Input.GetAxisRaw("Horizontal");
        var _moveY = Input.GetAxisRaw("Vertical");

        animator.SetFloat("Horizontal",_moveX);
        animator.SetFloat("Vertical",_moveY);

        if(_moveX != 0 || _moveY != 0 ){
            animator.SetFloat("speed",1);
        }else{
            animator.SetFloat("speed",0);
        }
        

        // Normalizing keeps diagonal movement as fast as straight movement: input (1,1) becomes
        // about (0.71,0.71) times speed. The dialog stops the player by setting speed to 0.
        rb.velocity = new Vector2(_moveX,_moveY).normalized * speed;
    }
}
