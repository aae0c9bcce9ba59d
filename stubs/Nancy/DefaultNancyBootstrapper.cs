// Stand-in for Nancy's Nancy.DefaultNancyBootstrapper and engine (Nancy 2.x is not served): finds the modules in the
// loaded assemblies, builds the route table once, and answers a request: static content first, then the best route.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Nancy.Conventions;

namespace Nancy
{
    public class DefaultNancyBootstrapper
    {
        private readonly NancyConventions conventions = new NancyConventions();
        private readonly List<KeyValuePair<Type, int>> routeTable = new List<KeyValuePair<Type, int>>();
        private readonly Dictionary<Type, List<Route>> moduleRoutes = new Dictionary<Type, List<Route>>();

        /// <summary>Folder files are served from: the application folder.</summary>
        public string RootPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        protected virtual void ConfigureConventions(NancyConventions nancyConventions)
        {
        }

        public void Initialise()
        {
            ConfigureConventions(conventions);
            foreach (Type type in LoadedTypes().Where(t => typeof(NancyModule).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var module = (NancyModule)Activator.CreateInstance(type);
                moduleRoutes[type] = module.Routes;
                for (int i = 0; i < module.Routes.Count; i++)
                    routeTable.Add(new KeyValuePair<Type, int>(type, i));
            }
        }

        /// <summary>A single bootstrapper subclass found in the loaded assemblies is used; else the default one.</summary>
        public static DefaultNancyBootstrapper Locate()
        {
            var custom = LoadedTypes().Where(t => typeof(DefaultNancyBootstrapper).IsAssignableFrom(t) && t != typeof(DefaultNancyBootstrapper) && !t.IsAbstract).ToList();
            return custom.Count == 1 ? (DefaultNancyBootstrapper)Activator.CreateInstance(custom[0]) : new DefaultNancyBootstrapper();
        }

        private static IEnumerable<Type> LoadedTypes()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || (assembly != typeof(NancyModule).Assembly && !assembly.GetReferencedAssemblies().Any(a => a.Name == "Nancy")))
                    continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types) yield return t;
            }
        }

        public Response HandleRequest(Request request)
        {
            var context = new NancyContext { Request = request, RootPath = RootPath };
            foreach (var convention in conventions.StaticContentsConventions)
            {
                Response staticResponse = convention(context, RootPath);
                if (staticResponse != null)
                    return staticResponse;
            }

            string[] segments = Route.Split(request.Path);
            KeyValuePair<Type, int>? best = null;
            DynamicDictionary bestParameters = null;
            int bestScore = -1;
            bool pathKnown = false;
            foreach (var entry in routeTable)
            {
                Route route = moduleRoutes[entry.Key][entry.Value];
                var parameters = new DynamicDictionary();
                int score = route.Match(segments, parameters);
                if (score < 0) continue;
                pathKnown = true;
                // Methods must match exactly. Nancy answers a HEAD request with the GET route, but
                // here a HEAD request reaches only a HEAD route and otherwise gets 405.
                if (!string.Equals(route.Method, request.Method, StringComparison.OrdinalIgnoreCase) || score <= bestScore) continue;
                best = entry;
                bestParameters = parameters;
                bestScore = score;
            }
            if (best == null)
                return pathKnown ? HttpStatusCode.MethodNotAllowed : HttpStatusCode.NotFound;

            // Modules live per request, as in Nancy: a new instance runs the matched route.
            var module = (NancyModule)Activator.CreateInstance(best.Value.Key);
            module.Context = context;
            object result;
            try
            {
                result = module.Routes[best.Value.Value].Action(bestParameters);
            }
            catch (Exception)
            {
                // Nancy runs its OnError hooks and renders an error page at this point. This stub
                // gives only the bare 500.
                return HttpStatusCode.InternalServerError;
            }
            return ToResponse(result);
        }

        /// <summary>Route results convert as Nancy's implicit operators do; any other value is written as its text.</summary>
        private static Response ToResponse(object result)
        {
            if (result is Response) return (Response)result;
            if (result is HttpStatusCode) return (HttpStatusCode)result;
            if (result is int) return (int)result;
            if (result is Action<Stream>) return (Action<Stream>)result;
            if (result == null) return new Response();
            return result.ToString();
        }
    }
}
