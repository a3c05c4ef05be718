using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Piggy Bank: the banks "bank1", "bank2", "bank5" (values ascending, as the game's greedy check
    /// expects), each with ten note symbols "s0".."s9", an animator and its note prefab "note1".. whose
    /// clones land below the bank; the question bubble "qBubble" shows "ask1".."ask10"; "check" and lives.
    /// </summary>
    public static void PiggyBankGame()
    {
        int[] values = { 1, 2, 5 };

        GameObject game = new GameObject("PiggyBankGame");
        PiggyBankGame piggyGame = game.AddComponent<PiggyBankGame>();

        piggyGame.piggyBanks = new PiggyBank[values.Length];
        piggyGame.spawnPoints = new Transform[values.Length];
        for (int b = 0; b < values.Length; b++)
        {
            float x = -4 + 4 * b;
            piggyGame.piggyBanks[b] = Bank(values[b], new Vector3(x, 2, 0));
            piggyGame.spawnPoints[b] = Child(null, "spawn" + values[b], new Vector3(x, -0.5f, 0)).transform;
        }

        GameObject bubble = new GameObject("qBubble");
        for (int a = 1; a <= 10; a++)
        {
            Child(bubble, "ask" + a, new Vector3(0, 5, 0));
        }
        piggyGame.qBubble = bubble.AddComponent<ObjectSequence>();

        piggyGame.checkButton = Box(null, "check", new Vector3(8, 0, 0), new Vector2(2, 1));
        piggyGame.lifeHUD = Lives(7, 5);

        piggyGame.goodFX = Clip("goodFX");
        piggyGame.badFX = Clip("badFX");
        piggyGame.clickFX = Clip("clickFX", 22050);

        // A bank of one value holding ten notes (the first bank is set to 4 by each question). It sits
        // at z = -1, in front of the notes that fly out of it, so clicks on it always take a note.
        static PiggyBank Bank(int value, Vector3 at)
        {
            GameObject bankObject = Box(null, "bank" + value, new Vector3(at.x, at.y, -1), new Vector2(2, 2));
            PiggyBank bank = bankObject.AddComponent<PiggyBank>();
            bank.value = value;
            bank.synbols = new GameObject[10];
            for (int s = 0; s < bank.synbols.Length; s++)
            {
                bank.synbols[s] = Child(bankObject, "s" + s, at + new Vector3(0.2f * s - 0.9f, 1.2f, 0));
            }
            bank.Count = 10;
            bank.piggyAnimator = bankObject.AddComponent<Animator>();
            bank.piggyAnimator.defaultState = "idle";

            GameObject note = new GameObject("note" + value);
            note.AddComponent<SpriteRenderer>();
            note.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.6f);
            bank.notePrefab = note.AddComponent<BankNote>();
            bank.notePrefab.value = value;
            Engine.MakePrefab(note);
            return bank;
        }
    }
}
