/*
 * Stores one named HTTP login with a user name, password and port, identified by Id.
 */
namespace dalvaLin.Monitor.Business
{
    public class HttpCredential
    {
        private int _id;
        private string _userName;
        private string _password;
        private string _name;
        private int _port;

        public int Id { get { return _id; } set { _id = value; } }
        public int Port { get { return _port; } set { _port = value; } }
        public string UserName { get { return _userName; } set { _userName = value; } }
        public string Password { get { return _password; } set { _password = value; } }
        public string Name { get { return _name; } set { _name = value; } }

        public HttpCredential()
        {
            _id = 0;
            _userName = string.Empty;
            _password = string.Empty;
            _name = string.Empty;
            // Port defaults to 80, the standard HTTP port; the strings start empty rather than
            // null.
            _port = 80;
        }
    }
}
