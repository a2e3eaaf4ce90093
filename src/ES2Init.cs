/*
 * Builds the global registry that maps each saveable type to the ES2Type object that writes and
 * reads it, then marks the save system as initialised. A scene object runs Init from Awake, in
 * play mode and in the editor, so the registry is filled during Awake, ahead of the Start calls of
 * the same scene load. The object then removes itself in Start, so it leaves nothing in the scene.
 * Init can also be called directly, and every call starts again from an empty dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

// Attach to a game object in your scene. This registers the types Easy Save 2 can (de)serialise.
[ExecuteInEditMode]
public class ES2Init : MonoBehaviour {
	
	/// <summary>
	/// Because of ExecuteInEditMode this also runs in the editor outside play mode, so the registry
	/// exists there too.
	/// </summary>
	public void Awake()
	{
		Init();
	}
	
	// Destroy this object after it has executed
	public void Start()
	{
		// Application.isEditor is also true in play mode inside the editor. DestroyImmediate is
		// used there because Destroy cannot be called in edit mode, while builds take the deferred
		// Destroy.
		if (Application.isEditor)
			DestroyImmediate(gameObject);
		else
			Destroy(gameObject);
	}
	
	// The (de)serializers for Easy Save 2 are stored in this dictionary and initialised here.
	public static void Init()
	{
		// A fresh dictionary discards every earlier registration, so repeated Init calls never
		// stack entries, and anything added to types before Init runs is lost.
		ES2TypeManager.types = new Dictionary<Type, ES2Type>();
		
        			
        		// Indexer assignment overwrites instead of throwing, so if a type were registered
        		// twice the later serializer would win.
        		ES2TypeManager.types[typeof(UnityEngine.Vector2)] = new ES2_Vector2();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Vector3)] = new ES2_Vector3();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Vector4)] = new ES2_Vector4();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Texture2D)] = new ES2_Texture2D();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Quaternion)] = new ES2_Quaternion();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Mesh)] = new ES2_Mesh();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Color)] = new ES2_Color();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Color32)] = new ES2_Color32();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Material)] = new ES2_Material();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Rect)] = new ES2_Rect();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Bounds)] = new ES2_Bounds();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Transform)] = new ES2_Transform();
        						
        		ES2TypeManager.types[typeof(UnityEngine.BoxCollider)] = new ES2_BoxCollider();
        						
        		ES2TypeManager.types[typeof(UnityEngine.CapsuleCollider)] = new ES2_CapsuleCollider();
        						
        		ES2TypeManager.types[typeof(UnityEngine.SphereCollider)] = new ES2_SphereCollider();
        						
        		ES2TypeManager.types[typeof(UnityEngine.MeshCollider)] = new ES2_MeshCollider();
        						
        		ES2TypeManager.types[typeof(System.Boolean)] = new ES2_bool();
        						
        		ES2TypeManager.types[typeof(System.Byte)] = new ES2_byte();
        						
        		ES2TypeManager.types[typeof(System.Char)] = new ES2_char();
        						
        		ES2TypeManager.types[typeof(System.Decimal)] = new ES2_decimal();
        						
        		ES2TypeManager.types[typeof(System.Double)] = new ES2_double();
        						
        		ES2TypeManager.types[typeof(System.Single)] = new ES2_float();
        						
        		ES2TypeManager.types[typeof(System.Int32)] = new ES2_int();
        						
        		ES2TypeManager.types[typeof(System.Int64)] = new ES2_long();
        						
        		ES2TypeManager.types[typeof(System.Int16)] = new ES2_short();
        						
        		ES2TypeManager.types[typeof(System.String)] = new ES2_string();
        						
        		ES2TypeManager.types[typeof(System.UInt32)] = new ES2_uint();
        						
        		ES2TypeManager.types[typeof(System.UInt64)] = new ES2_ulong();
        						
        		ES2TypeManager.types[typeof(System.UInt16)] = new ES2_ushort();
        						
        		ES2TypeManager.types[typeof(System.Enum)] = new ES2_Enum();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Matrix4x4)] = new ES2_Matrix4x4();
        						
        		ES2TypeManager.types[typeof(UnityEngine.BoneWeight)] = new ES2_BoneWeight();
        						
        		ES2TypeManager.types[typeof(System.SByte)] = new ES2_sbyte();
        						
        		ES2TypeManager.types[typeof(UnityEngine.GradientAlphaKey)] = new ES2_GradientAlphaKey();
        						
        		ES2TypeManager.types[typeof(UnityEngine.GradientColorKey)] = new ES2_GradientColorKey();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Gradient)] = new ES2_Gradient();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Sprite)] = new ES2_Sprite();
        						
        		ES2TypeManager.types[typeof(ES2AutoSaveManager)] = new ES2_ES2AutoSaveManager();
        						
        		ES2TypeManager.types[typeof(System.DateTime)] = new ES2_DateTime();
        						
        		ES2TypeManager.types[typeof(UnityEngine.PolygonCollider2D)] = new ES2_PolygonCollider2D();
        						
        		ES2TypeManager.types[typeof(object)] = new ES2_object();
        						
        		ES2TypeManager.types[typeof(UnityEngine.Texture)] = new ES2_Texture();

				// User Types are classes you can serialise and deserialise using the ES2Writer methods.
				ES2TypeManager.types[typeof(ElementCollection)] = new ES2UserType_BaseResource();
		// Each user type pairs a game data class with a hand-written serializer, and
		// ElementCollection is handled by ES2UserType_BaseResource even though the names differ.
		ES2TypeManager.types[typeof(FlightData)] = new ES2UserType_FlightData();
		ES2TypeManager.types[typeof(LastPlayedLevel)] = new ES2UserType_LastPlayedLevel();
		ES2TypeManager.types[typeof(PipData)] = new ES2UserType_PipData();
		ES2TypeManager.types[typeof(PipRunnerData)] = new ES2UserType_PipRunnerData();
		// PipTownData and PipRunnerData need entries of their own because PipData's serializer
		// writes them as nested values through writer.Write<T>.
		ES2TypeManager.types[typeof(PipTownData)] = new ES2UserType_PipTownData();
		ES2TypeManager.types[typeof(QuestCatalogSave)] = new ES2UserType_QuestCatalogSave();
		
		// Registered here so audio clips can be saved as raw samples; the clip serializer is
		// ES2_AudioClip.
		ES2TypeManager.types[typeof(AudioClip)] = new ES2_AudioClip();

	    // This entry comes after the AudioClip one. Order only decides the winner for duplicate
	    // keys, and this list registers each type once.
	    ES2TypeManager.types[typeof(LevelData_Save)] = new ES2UserType_LevelData_Save();
	  
        // The flag is set only after every entry is in place, so a check of it never sees a
        // half-filled registry.
        ES2.initialised = true;
	}
}
