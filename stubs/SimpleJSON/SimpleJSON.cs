// Stand-in for the SimpleJSON library: the namespace only (the game imports it and uses nothing from it).
namespace SimpleJSON {
    public class JSONNode { }
}
