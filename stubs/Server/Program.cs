// Stand-in of the app's server: the program's entry point (the work is in ServerApp and the area files).
ServerStandIn.ServerApp.Create(args).Run();
