using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ES2UserType_UnityEngineLineRenderer : ES2Type
{
    public override void Write(object obj, ES2Writer writer)
    {
        var data = (LineRenderer)obj;
			writer.Write(data.startWidth);
		writer.Write(data.endWidth);
		writer.Write(data.widthMultiplier);
		writer.Write(data.startColor);
		writer.Write(data.endColor);
		writer.Write(data.colorGradient);
		writer.Write(data.positionCount);
		writer.Write(data.useWorldSpace);
		writer.Write(data.loop);
		writer.Write(data.numCornerVertices);
		writer.Write(data.numCapVertices);
		writer.Write(data.textureMode);
		writer.Write(data.alignment);
		writer.Write(data.enabled);
		writer.Write(data.shadowCastingMode);
		writer.Write(data.receiveShadows);
		writer.Write(data.material);
		writer.Write(data.sharedMaterial);
		writer.Write(data.materials);
		writer.Write(data.sharedMaterials);
		writer.Write(data.lightmapIndex);
		writer.Write(data.realtimeLightmapIndex);
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.motionVectorGenerationMode);
		writer.Write(data.realtimeLightmapScaleOffset);
		writer.Write(data.lightProbeUsage);
		writer.Write(data.lightProbeProxyVolumeOverride);
		writer.Write(data.probeAnchor);
		writer.Write(data.reflectionProbeUsage);
		writer.Write(data.sortingLayerName);
		writer.Write(data.sortingLayerID);
		writer.Write(data.sortingOrder);	
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.probeAnchor);
		writer.Write(data.shadowCastingMode);
		writer.Write(data.lightProbeUsage);
		var iarray_skip_positions = new Vector3[data.positionCount]; 
		data.GetPositions(iarray_skip_positions);
		writer.Write(iarray_skip_positions);
	}
	
	public override object Read(ES2Reader reader)
    {
        LineRenderer data = GetOrCreate<LineRenderer>();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        LineRenderer data = (LineRenderer)c;

		data.startWidth = (float)reader.Read<float>();
		data.endWidth = (float)reader.Read<float>();
		data.widthMultiplier = (float)reader.Read<float>();
		data.startColor = (Color)reader.Read<Color>();
		data.endColor = (Color)reader.Read<Color>();
		data.colorGradient = (Gradient)reader.Read<Gradient>();
		data.positionCount = (int)reader.Read<int>();
		data.useWorldSpace = (bool)reader.Read<bool>();
		data.loop = (bool)reader.Read<bool>();
		data.numCornerVertices = (int)reader.Read<int>();
		data.numCapVertices = (int)reader.Read<int>();
		data.textureMode = (LineTextureMode)reader.Read<LineTextureMode >();
		data.alignment = (LineAlignment)reader.Read<LineAlignment >();
		data.enabled = (bool)reader.Read<bool>();
		data.shadowCastingMode = (UnityEngine.Rendering.ShadowCastingMode)reader.Read<UnityEngine.Rendering.ShadowCastingMode >();
		data.receiveShadows = (bool)reader.Read<bool>();
		data.material = (Material)reader.Read<Material>();
		data.sharedMaterial = (Material)reader.Read<Material>();
		data.materials = (Material[])reader.ReadArray<Material>();
		data.sharedMaterials = (Material[])reader.ReadArray<Material>();
		data.lightmapIndex = (int)reader.Read<int>();
		data.realtimeLightmapIndex = (int)reader.Read<int>();
		data.lightmapScaleOffset = (Vector4)reader.Read<Vector4>();
		data.motionVectorGenerationMode = (MotionVectorGenerationMode)reader.Read<MotionVectorGenerationMode >();
		data.realtimeLightmapScaleOffset = (Vector4)reader.Read<Vector4>();
		data.lightProbeUsage = (UnityEngine.Rendering.LightProbeUsage)reader.Read<UnityEngine.Rendering.LightProbeUsage >();
		data.lightProbeProxyVolumeOverride = (GameObject)reader.Read<GameObject>();
		data.probeAnchor = (Transform)reader.Read<Transform>();
		data.reflectionProbeUsage = (UnityEngine.Rendering.ReflectionProbeUsage)reader.Read<UnityEngine.Rendering.ReflectionProbeUsage >();
		data.sortingLayerName = (string)reader.Read<string>();
		data.sortingLayerID = (int)reader.Read<int>();
		data.sortingOrder = (int)reader.Read<int>();
		data.lightmapScaleOffset = (Vector4)reader.Read<Vector4>();
		data.probeAnchor = (Transform)reader.Read<Transform>();
		data.shadowCastingMode = (UnityEngine.Rendering.ShadowCastingMode)reader.Read<UnityEngine.Rendering.ShadowCastingMode >();
		data.lightProbeUsage = (UnityEngine.Rendering.LightProbeUsage)reader.Read<UnityEngine.Rendering.LightProbeUsage >();
		data.SetPositions((Vector3[])reader.ReadArray<Vector3>());			
    }

    public ES2UserType_UnityEngineLineRenderer() : base(typeof(LineRenderer))
    {
    }
}
