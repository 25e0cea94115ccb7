/*
 * Generic listener signature taking an event type string and a typed event object.
 */
namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
