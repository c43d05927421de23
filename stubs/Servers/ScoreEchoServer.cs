// Stands in for the score echo PromoComponent posts to (http://localhost:5789/EchoWithGet): answers with the body it got.
namespace Servers
{
    public class ScoreEchoServer : HttpServer
    {
        protected override string Handle(string method, string path, string body)
        {
            return path == "/EchoWithGet" ? body : null;
        }
    }
}
