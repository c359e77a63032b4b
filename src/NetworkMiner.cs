using UnityEngine;

public class NetworkMiner : MonoBehaviour {
    public float speed = 10.0f;

    void Start()
    {
    
    }

    void Update()
    {
        //if we are not the owner of this object exist the function
        if(!networkView.isMine) return;

        Vector3 _velocity = Vector3.up*Input.GetAxis("Vertical")*speed;
        _velocity += Vector3.right*Input.GetAxis("Horizontal")*speed;

        // Scaling by frame time makes speed units per second, whatever the frame rate.
        _velocity *= Time.deltaTime;

        transform.Translate(_velocity);

        if(Network.isClient || Network.isServer)
        {
            if(Input.GetButtonDown("Fire1")) //if we are networked and we have hit the fire button tell every connection, this one included, to call the function 'SwitchColor' on this object
                networkView.RPC("SwitchColor", RPCMode.All);
        }
    }

    void OnConnectedToServer()
    {
        renderer.material.color = Color.green;
    }

    [RPC]
    void SwitchColor()
    {
        // Each instance draws its own random values, so the colour itself is not sent and can
        // differ between connections.
        renderer.material.color = new Color(Random.value, Random.value, Random.value);
    }
}
