// Stand-in for the Soomla unity3d-profile SDK: the social provider names and the user profile.
namespace Soomla.Profile
{
    public sealed class Provider
    {
        private readonly string _name;

        private Provider(string name)
        {
            _name = name;
        }

        public static readonly Provider FACEBOOK = new Provider("facebook");

        public override string ToString()
        {
            return _name;
        }
    }

    public class UserProfile
    {
        public Provider Provider;
        public string ProfileId;
        public string Email;

        /// <summary>
        /// username is dropped here. Soomla's UserProfile keeps it.
        /// </summary>
        public UserProfile(Provider provider, string profileId, string email, string username)
        {
            Provider = provider;
            ProfileId = profileId;
            Email = email;
        }
    }
}
