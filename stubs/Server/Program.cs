// Replacement of the app's backend (the REST API at Constants.Base_URL) and of the chat service
// (PubNub): an in-memory server on 127.0.0.1:5080 (--urls changes it). SMS codes and push
// notifications it would send are printed.
Quadator.Server.QuadatorServer.Create(args).Run();
