// Stands in for the API server the programs connect to: starts the stand-in with the settings of
// appsettings.json and the command line (--ApiServer:Port=5000 ...).
var app = ApiServer.ApiServerApp.Create(args);
app.Run();
