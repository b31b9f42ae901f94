using UnityEngine;

// AvatarSelection_scene: AvatarSeleccionController with four user slots (Box1..Box4), each a button holding
// the user's avatar layers (<Layer>SlotN) and name (TextMeshN).
public static class AvatarSelectionScene {
	public static void Build() {
		GameObject go = Kit.Obj("AvatarSeleccion");
		AvatarSeleccionController c = go.AddComponent<AvatarSeleccionController>();
		Kit.Button("BtnVolver", null, 60, 710, go, "gotoBack", 80, 80);
		Transform[] boxes = new Transform[4];
		for (int n = 1; n <= 4; n++) {
			Transform box = Kit.Button("Box" + n, null, 128 + 256 * (n - 1), 400, go, "slot" + n, 220, 320).transform;
			for (int i = 0; i < Kit.Layers.Length; i++)
				Kit.Obj(Kit.Layers[i] + "Slot" + n, box, 0, 20, -0.1f * (i + 1)).AddComponent<tk2dSprite>();
			Kit.Text("TextMesh" + n, box, 0, -130);
			boxes[n - 1] = box;
		}
		c.Box1 = boxes[0];
		c.Box2 = boxes[1];
		c.Box3 = boxes[2];
		c.Box4 = boxes[3];
	}
}
