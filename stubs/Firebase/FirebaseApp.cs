// Stand-in for Firebase's FirebaseApp (remote service): present only so the Firebase namespace the game imports exists.
namespace Firebase
{
    public sealed class FirebaseApp
    {
        private FirebaseApp() { }
    }
}
