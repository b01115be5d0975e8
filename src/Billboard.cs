/*
 * Each frame, turns this object to match the camera's rotation so that it faces the same way as
 * the view. With IsNotZ set, it copies only the camera's x and y angles and keeps its own z
 * rotation.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

    //
    // ビルボード化するオブジェクト（2D/3D 通用)
    // ビルボード機能コンポーネント
    // 軸回転機能
    public bool IsNotZ;


    //
    // 注視する対象
    //

    public Camera TargetCamera = null;

	void Update () 
    {
        Camera targetCamera = TargetCamera;
        // If no camera is assigned, the game camera is fetched once and cached in TargetCamera, so
        // later frames skip this lookup.
        if(targetCamera == null) { TargetCamera = GameController.Instance.GameCamera; targetCamera = TargetCamera; }

        //
        // 2D/3D 二通りの状況に対応する
        //

        Quaternion targetRotation = targetCamera.transform.rotation;
        if (IsNotZ)
        {
            transform.rotation = Quaternion.Euler(targetRotation.eulerAngles.x, targetRotation.eulerAngles.y, this.transform.rotation.eulerAngles.z);
        }
        else
        {
            transform.rotation = targetCamera.transform.rotation;
        }
	}
}
