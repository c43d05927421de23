// Stands in for the score echo PromoComponent posts to (http://localhost:5789/EchoWithGet): prints and answers with the body it got.
namespace Servers
{
    public class ScoreEchoServer : HttpServer
    {
        protected override string Handle(string method, string path, string body)
        {
            if (path != "/EchoWithGet") return null;
            System.Console.WriteLine("[ScoreEcho] " + body);
            return body;
        }
    }
}
