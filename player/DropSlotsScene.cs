/*
 * Builds the DropSlots scene: five trap-door sprites in a row, fifteen elbow positions above them
 * and an explosion template. All of these, along with the SlotParts set, are handed to the
 * DropSlots script on the camera.
 */
using UnityEngine;
using static Build;

// DropSlots: symbols spawn in columns above five trap doors (no physics here, so they stay where they spawn).
public static class DropSlotsScene
{
	public static void Load()
	{
		SlotParts s = new SlotParts(-1.29f, 2.9f, 1.6f, new[] { 4.925f, 2.925f, 0.925f }, -6.4f, 3.8f);
		SpriteRenderer[] doors = new SpriteRenderer[5];
		Vector2[] elbows = new Vector2[15];
		for (int i = 0; i < 5; i++)
		{
			doors[i] = Picture("trapdoor" + (i + 1), null, -4.65f + 1.68f * i, -0.5f, 0, 1.6f, 0.3f).GetComponent<SpriteRenderer>();
			// Index i*3 + o means column i, row o, and the row heights match the y values passed
			// to SlotParts. So elbows[7] is column 2, row 1, at (-1.29, 2.925).
			for (int o = 0; o < 3; o++) elbows[i * 3 + o] = new Vector2(-4.65f + 1.68f * i, 4.925f - 2 * o);
		}
		GameObject explosion = Obj("explosion", null, 0, 0);
		explosion.AddComponent<ParticleSystem>();
		// Engine.Prefab takes the explosion out of Engine.Objects, so DropSlots holds a template
		// that is neither woken nor drawn itself.
		Engine.Prefab(explosion);

		Add<DropSlots>(s.Camera.gameObject, d =>
		{
			d.coinShower = s.Shower;
			d.explosionParticle = explosion.GetComponent<ParticleSystem>();
			d.trapDoors = doors;
			d.elbowPositions = elbows;
			d.specialAudio = s.Special;
			d.scatterObject = s.Scatter;
			d.scatterCountObject = s.ScatterCount;
			d.payTableImage = s.PayImage;
			d.payoutOrder = PayoutOrder.fromLeft;
			d.iconSize = 1;
			d.scatterSize = 3;
			d.maxBet = 10;
			d.iconInfo = s.Icons;
			d.audioInfo = s.Sounds;
			d.linesInfo = s.Lines;
			d.buttonInfo = s.Buttons;
			d.displayInfo = s.Displays;
		});
	}
}
