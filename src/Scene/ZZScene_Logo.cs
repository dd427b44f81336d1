using UnityEngine;
using solvoLix.Scene;
public class ZZScene_Logo : ZZScene {

    // Use this for initialization
    private void Start () {
        // Runs once when the logo scene starts, queuing UserRegister after 2 seconds.
        LoadSceneWithDelay("UserRegister", 2f);
    }
}
