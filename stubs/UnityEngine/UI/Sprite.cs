// Stand-in for Unity's UnityEngine.Sprite: an asset with a name and nothing else. Unity makes sprites
// with Sprite.Create or from imported assets; here the host makes one with `new Sprite(name)`.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
