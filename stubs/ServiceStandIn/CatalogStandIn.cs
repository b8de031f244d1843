// Stand-in for the online stamp catalogue the program browses (its web API and its image host),
// which cannot be had here. Part of the ServiceStandIn server: ServiceStandIn.Answer hands it every
// request it does not answer itself. It answers from the "catalog" folder of the data folder
// (countries, themes, colours, catalogues, emissions, formats and items, tab separated, and an
// image per item), filtering the items by the request:
//
//   /LANGUAGE/api/KEY/ACTION/cat/stamps[/FILTER/VALUE]...     (Constants.COLNECT_URL)
//   /images/SIZE/ID_DIV_1000/ID_MOD_1000/NAME.jpg              (Constants.COLNECT_IMAGE_URL)
//
// ACTION countries, years, themes, colors, catalogs: [[id, name, count], ...] ([[year, count], ...]
// for years), counting the items that match every filter but the one on the same thing; list:
// [[id, name], ...] of the matching items; fields: the names of an item's fields; item (filter
// id): the values of those fields. FILTER country, year, theme, color, emission, format, catalog,
// catalog_code (part of a catalogue code), id. A filter value the data does not know (e.g. an
// unknown country) answers 404 with {"error": "..."}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace StandIn
{
    public static class CatalogStandIn
    {
        private static readonly string[] Fields = { "Id", "Name", "Country", "Series", "Year", "Themes", "Color", "Emission", "Format", "Face value", "Catalog codes" };

        /// <summary>
        /// Answers a catalogue request; false when the path is none of the catalogue's.
        /// </summary>
        public static bool Answer(HttpListenerContext context, string dataPath)
        {
            string folder = Path.Combine(dataPath, "catalog");
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (path.Length == 5 && path[0] == "images")
            {
                int thousands, rest;
                string file = int.TryParse(path[2], out thousands) && int.TryParse(path[3], out rest)
                    ? Path.Combine(folder, "images", (thousands * 1000 + rest) + ".jpg") : null;
                if (file != null && File.Exists(file))
                {
                    Console.WriteLine("  -> 200 {0}", Path.GetFileName(file));
                    Send(context, 200, File.ReadAllBytes(file), "image/jpeg");
                }
                else
                {
                    Send(context, 404, "{\"error\": \"no such image\"}");
                }
                return true;
            }
            if (path.Length < 6 || path[1] != "api" || path[4] != "cat" || path[5] != "stamps" || path.Length % 2 != 0)
            {
                return false;
            }

            Dictionary<string, string> filters = new Dictionary<string, string>();
            for (int i = 6; i < path.Length; i += 2)
            {
                filters[path[i]] = path[i + 1];
                Console.WriteLine("  {0}: {1}", path[i], path[i + 1]);
            }
            Catalog catalog = new Catalog(folder);
            string error = catalog.CheckFilters(filters);
            if (error != null)
            {
                Send(context, 404, "{\"error\": " + Json(error) + "}");
                return true;
            }

            object answer;
            switch (path[3])
            {
                case "countries":
                    answer = catalog.Count(catalog.Countries, filters, "country", (item, id) => item[1] == id);
                    break;
                case "themes":
                    answer = catalog.Count(catalog.Themes, filters, "theme", (item, id) => item[5].Split(',').Contains(id));
                    break;
                case "colors":
                    answer = catalog.Count(catalog.Colors, filters, "color", (item, id) => item[6] == id);
                    break;
                case "catalogs":
                    answer = catalog.Count(catalog.Catalogs, filters, "catalog", (item, id) => Catalog.Codes(item, id).Any());
                    break;
                case "years":
                    answer = catalog.Select(filters, "year").GroupBy(item => item[2]).OrderBy(g => g.Key)
                        .Select(g => new object[] { g.Key, g.Count() }).ToList();
                    break;
                case "list":
                    answer = catalog.Select(filters, null).Select(item => new object[] { int.Parse(item[0]), item[3] }).ToList();
                    break;
                case "fields":
                    answer = Fields;
                    break;
                case "item":
                    string[] found = filters.ContainsKey("id") ? catalog.Select(filters, null).FirstOrDefault() : null;
                    if (found == null)
                    {
                        Send(context, 404, "{\"error\": \"no such item\"}");
                        return true;
                    }
                    answer = catalog.Values(found);
                    break;
                default:
                    Send(context, 404, "{\"error\": " + Json("unknown action " + path[3]) + "}");
                    return true;
            }
            Send(context, 200, Json(answer));
            return true;
        }

        /// <summary>
        /// The data folder's tables. An item: id, country, year, name, series, themes (ids, comma
        /// separated), colour, emission, format, face value, catalogue codes ("catalogue id:code;...").
        /// </summary>
        private class Catalog
        {
            public readonly List<string[]> Countries, Themes, Colors, Catalogs, Emissions, Formats, Items;

            public Catalog(string folder)
            {
                Countries = Read(folder, "countries.txt");
                Themes = Read(folder, "themes.txt");
                Colors = Read(folder, "colors.txt");
                Catalogs = Read(folder, "catalogs.txt");
                Emissions = Read(folder, "emissions.txt");
                Formats = Read(folder, "formats.txt");
                Items = Read(folder, "items.txt");
            }

            private static List<string[]> Read(string folder, string file)
            {
                return File.ReadAllLines(Path.Combine(folder, file), Encoding.UTF8)
                    .Where(line => line.Trim().Length > 0 && !line.StartsWith("#")).Select(line => line.Split('\t')).ToList();
            }

            /// <summary>
            /// Null when every filter names something the data knows, else what it does not know.
            /// </summary>
            public string CheckFilters(Dictionary<string, string> filters)
            {
                foreach (KeyValuePair<string, string> filter in filters)
                {
                    List<string[]> table;
                    int number;
                    switch (filter.Key)
                    {
                        case "country": table = Countries; break;
                        case "theme": table = Themes; break;
                        case "color": table = Colors; break;
                        case "catalog": table = Catalogs; break;
                        case "emission": table = Emissions; break;
                        case "format": table = Formats; break;
                        case "year":
                        case "id":
                            if (!int.TryParse(filter.Value, out number))
                                return "not a number: " + filter.Key + " " + filter.Value;
                            continue;
                        case "catalog_code":
                            continue;
                        default:
                            return "unknown filter " + filter.Key;
                    }
                    if (!table.Any(row => row[0] == filter.Value))
                        return "unknown " + filter.Key + " " + filter.Value;
                }
                return null;
            }

            /// <summary>
            /// The items that match every filter except the one named by except.
            /// </summary>
            public IEnumerable<string[]> Select(Dictionary<string, string> filters, string except)
            {
                return Items.Where(item => filters.Where(f => f.Key != except).All(f => Matches(item, f.Key, f.Value, filters)));
            }

            private static bool Matches(string[] item, string filter, string value, Dictionary<string, string> filters)
            {
                switch (filter)
                {
                    case "id": return item[0] == value;
                    case "country": return item[1] == value;
                    case "year": return item[2] == value;
                    case "theme": return item[5].Split(',').Contains(value);
                    case "color": return item[6] == value;
                    case "emission": return item[7] == value;
                    case "format": return item[8] == value;
                    case "catalog": return Codes(item, value).Any();
                    default: // catalog_code, within the chosen catalogue if there is one
                        string catalog;
                        filters.TryGetValue("catalog", out catalog);
                        return Codes(item, catalog).Any(code => code.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                }
            }

            /// <summary>
            /// The item's codes in one catalogue (all its codes when catalog is null).
            /// </summary>
            public static IEnumerable<string> Codes(string[] item, string catalog)
            {
                return item[10].Split(';').Select(c => c.Split(new[] { ':' }, 2))
                    .Where(c => c.Length == 2 && (catalog == null || c[0] == catalog)).Select(c => c[1]);
            }

            /// <summary>
            /// [[id, name, number of matching items], ...] for each row of the table.
            /// </summary>
            public List<object[]> Count(List<string[]> table, Dictionary<string, string> filters, string filter, Func<string[], string, bool> has)
            {
                List<string[]> items = Select(filters, filter).ToList();
                return table.Select(row => new object[] { row[0], row[1], items.Count(item => has(item, row[0])) }).ToList();
            }

            /// <summary>
            /// The item's fields, in the order of Fields, with names in place of ids.
            /// </summary>
            public object[] Values(string[] item)
            {
                return new object[]
                {
                    int.Parse(item[0]), item[3], Name(Countries, item[1]), item[4], item[2],
                    string.Join(", ", item[5].Split(',').Select(t => Name(Themes, t))),
                    Name(Colors, item[6]), Name(Emissions, item[7]), Name(Formats, item[8]), item[9],
                    string.Join(", ", item[10].Split(';').Select(c => c.Split(':')).Select(c => Name(Catalogs, c[0]) + " " + c[1]))
                };
            }

            private static string Name(List<string[]> table, string id)
            {
                string[] row = table.FirstOrDefault(r => r[0] == id);
                return row == null ? id : row[1];
            }
        }

        /// <summary>
        /// JSON for the answers: strings, numbers and lists of them.
        /// </summary>
        private static string Json(object value)
        {
            if (value is string)
            {
                StringBuilder sb = new StringBuilder("\"");
                foreach (char c in (string)value)
                {
                    if (c == '"' || c == '\\')
                        sb.Append('\\').Append(c);
                    else if (c < ' ' || c > '~')
                        sb.AppendFormat("\\u{0:x4}", (int)c);
                    else
                        sb.Append(c);
                }
                return sb.Append('"').ToString();
            }
            if (value is System.Collections.IEnumerable)
            {
                return "[" + string.Join(", ", ((System.Collections.IEnumerable)value).Cast<object>().Select(Json)) + "]";
            }
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static void Send(HttpListenerContext context, int status, string text)
        {
            Console.WriteLine("  -> {0} {1}", status, text.Length > 200 ? text.Substring(0, 200) + "..." : text);
            Send(context, status, Encoding.UTF8.GetBytes(text), "application/json; charset=utf-8");
        }

        private static void Send(HttpListenerContext context, int status, byte[] bytes, string contentType)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
