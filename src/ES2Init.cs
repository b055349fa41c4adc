/*
 * Builds the serializer registry. Init replaces the type table with a new dictionary that maps
 * each supported Unity and system type to the ES2Type instance that reads and writes it, then
 * marks the save system as initialised. The component runs Init in Awake, including in edit mode,
 * and removes its own GameObject in Start, so it only triggers registration once per scene load.
 * Because Init creates a fresh dictionary, any type registered before the call is dropped.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ES2Init : MonoBehaviour
{
	public void Awake()
    {
		ES2Init.Init ();
	}
	
	public void Start()
    {
        if(Application.isEditor)
        {
            // Destroy is not permitted outside play mode, so the editor path uses DestroyImmediate
            // and builds use the deferred Destroy.
            DestroyImmediate(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }        
	
	public static void Init()
    {
		// A new dictionary replaces the previous table, so calling Init again discards
		// registrations added elsewhere and restores this default set.
		ES2TypeManager.types = new System.Collections.Generic.Dictionary<System.Type, ES2Type>();
		// ES2Type
		ES2TypeManager.types [typeof(UnityEngine.Texture2D)] = new ES2_Texture2D();
		ES2TypeManager.types [typeof(UnityEngine.BoneWeight)] = new ES2_BoneWeight();
		ES2TypeManager.types [typeof(UnityEngine.Bounds)] = new ES2_Bounds();
		ES2TypeManager.types [typeof(UnityEngine.Color)] = new ES2_Color();
		ES2TypeManager.types [typeof(UnityEngine.Color32)] = new ES2_Color32();
		ES2TypeManager.types [typeof(System.DateTime)] = new ES2_DateTime();
		ES2TypeManager.types [typeof(ES2AutoSaveManager)] = new ES2_ES2AutoSaveManager();
		ES2TypeManager.types [typeof(System.Enum)] = new ES2_Enum();
		ES2TypeManager.types [typeof(UnityEngine.Gradient)] = new ES2_Gradient();
		ES2TypeManager.types [typeof(UnityEngine.GradientAlphaKey)] = new ES2_GradientAlphaKey();
		ES2TypeManager.types [typeof(UnityEngine.GradientColorKey)] = new ES2_GradientColorKey();
		ES2TypeManager.types [typeof(UnityEngine.Material)] = new ES2_Material();
		ES2TypeManager.types [typeof(UnityEngine.Matrix4x4)] = new ES2_Matrix4x4();
		ES2TypeManager.types [typeof(UnityEngine.Mesh)] = new ES2_Mesh();
		ES2TypeManager.types [typeof(UnityEngine.Quaternion)] = new ES2_Quaternion();
		ES2TypeManager.types [typeof(UnityEngine.Rect)] = new ES2_Rect();
		ES2TypeManager.types [typeof(UnityEngine.Sprite)] = new ES2_Sprite();
		ES2TypeManager.types [typeof(UnityEngine.Texture)] = new ES2_Texture();
		ES2TypeManager.types [typeof(UnityEngine.Vector2)] = new ES2_Vector2();
		ES2TypeManager.types [typeof(UnityEngine.Vector3)] = new ES2_Vector3();
		ES2TypeManager.types [typeof(UnityEngine.Vector4)] = new ES2_Vector4();
		ES2TypeManager.types [typeof(UnityEngine.BoxCollider)] = new ES2_BoxCollider();
		ES2TypeManager.types [typeof(UnityEngine.CapsuleCollider)] = new ES2_CapsuleCollider();
		ES2TypeManager.types [typeof(UnityEngine.MeshCollider)] = new ES2_MeshCollider();
		ES2TypeManager.types [typeof(UnityEngine.PolygonCollider2D)] = new ES2_PolygonCollider2D();
		ES2TypeManager.types [typeof(UnityEngine.SkinnedMeshRenderer)] = new ES2_SkinnedMeshRenderer();
		ES2TypeManager.types [typeof(UnityEngine.SphereCollider)] = new ES2_SphereCollider();
		ES2TypeManager.types [typeof(UnityEngine.Transform)] = new ES2_Transform();
		ES2TypeManager.types [typeof(System.Boolean)] = new ES2_bool();
		ES2TypeManager.types [typeof(System.Byte)] = new ES2_byte();
		ES2TypeManager.types [typeof(System.Char)] = new ES2_char();
		ES2TypeManager.types [typeof(System.Decimal)] = new ES2_decimal();
		ES2TypeManager.types [typeof(System.Double)] = new ES2_double();
		ES2TypeManager.types [typeof(System.Single)] = new ES2_float();
		ES2TypeManager.types [typeof(System.Int32)] = new ES2_int();
		ES2TypeManager.types [typeof(System.Int64)] = new ES2_long();
		ES2TypeManager.types [typeof(System.Object)] = new ES2_object();
		ES2TypeManager.types [typeof(System.SByte)] = new ES2_sbyte();
		ES2TypeManager.types [typeof(System.Int16)] = new ES2_short();
		ES2TypeManager.types [typeof(System.String)] = new ES2_string();
		ES2TypeManager.types [typeof(System.UInt32)] = new ES2_uint();
		ES2TypeManager.types [typeof(System.UInt64)] = new ES2_ulong();
		ES2TypeManager.types [typeof(System.UInt16)] = new ES2_ushort();
		ES2TypeManager.types [typeof(UnityEngine.AudioClip)] = new ES2_AudioClip();
		ES2TypeManager.types [typeof(UnityEngine.GameObject)] = new ES2_GameObject();		
		// The flag is set last, so it becomes true only once every entry above is in place.
		ES2.initialised = true;
	}
}
