/*
 * Holds a floating body's local center, box size, density, sink-depth offset and rotation-fix
 * flag. m_Pos turns the center into world space, and the gizmo draws the unrotated box there when
 * the object is selected.
 */
using UnityEngine;
/// <summary>
/// 水面浮体
/// </summary>
public class FloatingObject : MonoBehaviour {
	[Tooltip("浮体中心")]
	public Vector2 _Center = new Vector2();
	[Tooltip("浮体边框")]
	public Vector2 _Size = new Vector2();
	[Tooltip("浮体密度")]
	public float _Density = 1.0f;
	[Tooltip("下沉深度补偿")]
	public float _SinikDepth = 0.0f;
	[Tooltip("校正旋转")]
	public bool _FixRotation = false;
    /// <summary>
    /// 浮体质心
    /// </summary>
    public Vector3 m_Pos
    {
        get
        {
			return transform.TransformPoint(_Center);
        }
    }

    /// <summary>
    /// 显示边界线
    /// </summary>
	void OnDrawGizmosSelected() {
		Vector3 pos = transform.TransformPoint(_Center);
		Gizmos.DrawWireCube(pos, _Size);
	}
}
