// Stand-in for Easy Save 2's serializers of Unity objects that ES2Init registers but this stand-in
// does not save (plain: they write nothing and read null or the default value).
using UnityEngine;

public sealed class ES2_Texture : ES2PlainType { public ES2_Texture() : base(typeof(Texture)) { } }
public sealed class ES2_Texture2D : ES2PlainType { public ES2_Texture2D() : base(typeof(Texture2D)) { } }
public sealed class ES2_Mesh : ES2PlainType { public ES2_Mesh() : base(typeof(Mesh)) { } }
public sealed class ES2_Material : ES2PlainType { public ES2_Material() : base(typeof(Material)) { } }
public sealed class ES2_Sprite : ES2PlainType { public ES2_Sprite() : base(typeof(Sprite)) { } }
public sealed class ES2_BoneWeight : ES2PlainType { public ES2_BoneWeight() : base(typeof(BoneWeight)) { } }
public sealed class ES2_BoxCollider : ES2PlainType { public ES2_BoxCollider() : base(typeof(BoxCollider)) { } }
public sealed class ES2_CapsuleCollider : ES2PlainType { public ES2_CapsuleCollider() : base(typeof(CapsuleCollider)) { } }
public sealed class ES2_SphereCollider : ES2PlainType { public ES2_SphereCollider() : base(typeof(SphereCollider)) { } }
public sealed class ES2_MeshCollider : ES2PlainType { public ES2_MeshCollider() : base(typeof(MeshCollider)) { } }
public sealed class ES2_PolygonCollider2D : ES2PlainType { public ES2_PolygonCollider2D() : base(typeof(PolygonCollider2D)) { } }
