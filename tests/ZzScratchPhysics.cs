using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzScratchPhysics
{
    private readonly ITestOutputHelper o;
    public ZzScratchPhysics(ITestOutputHelper o) { this.o = o; }

    static GameObject Box(string name, Vector3 at, Vector2 size, bool trigger = false)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        BoxCollider2D b = go.AddComponent<BoxCollider2D>();
        b.size = size; b.isTrigger = trigger;
        return go;
    }

    public class Spy : MonoBehaviour
    {
        public static List<string> Seen = new List<string>();
        void OnTriggerEnter2D(Collider2D c) => Seen.Add(name + " trig+ " + c.name);
        void OnTriggerExit2D(Collider2D c) => Seen.Add(name + " trig- " + c.name);
        void OnCollisionEnter2D(Collision2D c) => Seen.Add(name + " col+ " + c.collider.name + " @" + c.contacts[0].point);
        void OnCollisionExit2D(Collision2D c) => Seen.Add(name + " col- " + c.collider.name);
    }

    [Fact]
    public void Scenarios()
    {
        Rigidbody2D a = null, b = null, sq = null, fast = null, kin = null, pushed = null, ign = null;
        Spy.Seen.Clear();
        Engine.Reset(1);
        Engine.Load(() =>
        {
            Box("floor", new Vector3(0, -0.5f, 0), new Vector2(100, 1)).AddComponent<Spy>();
            a = Box("a", new Vector3(0, 0.5f, 0), Vector2.one).AddComponent<Rigidbody2D>();
            b = Box("b", new Vector3(0.2f, 2f, 0), Vector2.one).AddComponent<Rigidbody2D>();
            sq = Box("sq", new Vector3(10, 3, 0), new Vector2(0.4f, 0.4f)).AddComponent<Rigidbody2D>();
            fast = Box("fast", new Vector3(20, 10, 0), new Vector2(0.2f, 0.2f)).AddComponent<Rigidbody2D>();
            kin = Box("kin", new Vector3(30, 0.5f, 0), Vector2.one).AddComponent<Rigidbody2D>();
            kin.bodyType = RigidbodyType2D.Kinematic;
            pushed = Box("pushed", new Vector3(32, 0.5f, 0), Vector2.one).AddComponent<Rigidbody2D>();
            GameObject parent = Box("parent", new Vector3(40, 2, 0), Vector2.one);
            parent.AddComponent<Spy>();
            ign = parent.AddComponent<Rigidbody2D>();
            GameObject child = Box("child", new Vector3(40, 1.2f, 0), new Vector2(0.5f, 0.5f), true);
            child.transform.parent = parent.transform;
            child.AddComponent<Spy>();
            Box("zone", new Vector3(40, 0.3f, 0), new Vector2(2, 0.2f), true).AddComponent<Spy>();
        });
        sq.velocity = new Vector2(4, 0);
        fast.velocity = new Vector2(0, -40);
        kin.velocity = new Vector2(1, 0);
        for (int i = 0; i < 5; i++)
        {
            Engine.Run(0.5f);
            o.WriteLine($"t={i*0.5+0.5} a={a.position} b={b.position} sq={sq.position} v={sq.velocity} sleep={sq.IsSleeping()} fast={fast.position} kin={kin.position} pushed={pushed.position} ign={ign.position} asleep={a.IsSleeping()}");
        }
        foreach (string s in Spy.Seen) o.WriteLine(s);
    }
}
