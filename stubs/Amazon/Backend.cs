// Stand-in for the app's backend server: the Lambda functions reached through AmazonLambdaClient.InvokeAsync.
// Plain replacement, not the server: a JSON document store kept in <LocalData.Folder>/backend/<family>/<id>.json
// (ids from the counter backend/next_id). A function "<prefix>_<verb><Noun>" (or "<prefix>_<noun><Verb>") works on
// the family "<prefix>_<noun>" (noun in lower case, made singular; some families are aliased below):
//   add/create   stores the parameters under their "id", or a new number id, and answers the document;
//   get          answers the document with that id, else the family's documents that refer to it (a list);
//   find/search/getList/get<Plural>/get…Multi  answer the family's documents that match the reference parameters;
//   edit/update/set  merge the parameters into the document named by "id" (else by its reference fields; a save of
//                {"id","content"} creates it); delete removes that document.
// A document is answered with what its callers read beside it: an event with its divisions, a division with its
// tour stops, a participant (events_participant) with its "user", the user document its id_user names.
// Every answer is {"error":0,"content":...}; a failure is {"error":N}, N != 0 (unknown function: 501, no such
// document: 404, id taken: -2, the add screens' "id exists"). The functions whose callers read a particular shape
// are written out in Special().
// A division or tour stop naming an org_reward (id_reward_prizemoney, id_reward_points) is answered with that reward's
// "rewards" as its prize_money_values / points_values, amounts by rank as the server fills them.
// Nothing here grants anything: a document holds only what a call stored, and an organization's validation
// (is_validated, stripe_user_id) is the platform's to give: no call stores it, only a test's own write to the store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Amazon
{
	public static class Backend
	{
		public const int ERROR_NOT_FOUND = 404, ERROR_EXISTS = -2, ERROR_UNKNOWN_FUNCTION = 501;
		// Codes the sign-up screens read: -2 email already used, -3 organization name taken / wrong email code.
		public const int ERROR_EMAIL_USED = -2, ERROR_REFUSED = -3;
		public const string FEED_STREAM_PREFIX = "bs_eventfeed_";

		class Failure : Exception { public int Code; public Failure(int _code) { Code = _code; } }

		static readonly object __lock = new object();
		static readonly string[] Verbs = { "add", "create", "get", "find", "search", "edit", "update", "set", "delete" };
		static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>
		{
			{ "events_user", "user" }, { "events_organizer", "organization" }, { "tour", "events" }, { "tour_fromorganizer", "events" },
			{ "tour_division", "events_division" }, { "org_ageclassname", "org_ageclass" }, { "appuser_config", "appuser" },
			{ "registration_usermembership", "registration_membershipuser" }, { "registration_bibmember", "registration_membershipuser" },
			{ "registration_bibmembership", "registration_membership" },
		};

		public static string Root { get { return Path.Combine(LocalData.Folder, "backend"); } }

		public static string Invoke(string _function, string _payload)
		{
			lock (__lock)
			{
				JObject p = null;
				try { p = JToken.Parse(string.IsNullOrWhiteSpace(_payload) ? "{}" : _payload) as JObject; } catch (JsonReaderException) { }
				p = p ?? new JObject();
				try
				{
					JToken content = Special(_function, p) ?? Generic(_function, p);
					return new JObject { { "error", 0 }, { "content", content } }.ToString(Formatting.None);
				}
				catch (Failure f)
				{
					return new JObject { { "error", f.Code } }.ToString(Formatting.None);
				}
			}
		}

		// ------------------------------------------------------------ store

		static string FileOf(string _family, string _id) { return Path.Combine(Root, _family, Uri.EscapeDataString(_id) + ".json"); }

		public static JObject Load(string _family, string _id)
		{
			string file = FileOf(_family, _id ?? "");
			return !string.IsNullOrEmpty(_id) && File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
		}

		// Writes the document, giving it a new id first when it has none.
		public static JObject Store(string _family, JObject _doc)
		{
			if (Str(_doc["id"]) == "")
			{
				string counter = Path.Combine(Root, "next_id");
				long next = File.Exists(counter) ? long.Parse(File.ReadAllText(counter)) : 1;
				Directory.CreateDirectory(Root);
				File.WriteAllText(counter, (next + 1).ToString(CultureInfo.InvariantCulture));
				_doc["id"] = next.ToString(CultureInfo.InvariantCulture);
			}
			string file = FileOf(_family, Str(_doc["id"]));
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, _doc.ToString(Formatting.Indented));
			return _doc;
		}

		// The family's documents, by number id, then by id.
		public static List<JObject> All(string _family)
		{
			string dir = Path.Combine(Root, _family);
			if (!Directory.Exists(dir)) return new List<JObject>();
			return Directory.GetFiles(dir, "*.json").Select(f => JObject.Parse(File.ReadAllText(f)))
				.OrderBy(d => long.TryParse(Str(d["id"]), out long n) ? n : long.MaxValue).ThenBy(d => Str(d["id"]), StringComparer.Ordinal).ToList();
		}

		static JObject Add(string _family, JObject _doc)
		{
			if (Load(_family, Str(_doc["id"])) != null) throw new Failure(ERROR_EXISTS);
			return Store(_family, _doc);
		}

		static JObject Need(string _family, string _id)
		{
			return Load(_family, _id) ?? throw new Failure(ERROR_NOT_FOUND);
		}

		static string Str(JToken _t)
		{
			if (_t == null || _t.Type == JTokenType.Null) return "";
			return _t is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : _t.ToString(Formatting.None);
		}

		static List<string> Split(JToken _t)
		{
			if (_t is JArray a) return a.Select(Str).ToList();
			return Str(_t).Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
		}

		static bool IsRef(string _key) { return _key.StartsWith("id_") || _key.EndsWith("_id"); }

		// True when one of the document's reference fields (id_…, …_id) holds the value.
		static bool Refers(JObject _doc, string _value)
		{
			return _doc.Properties().Any(f => IsRef(f.Name) && Str(f.Value) == _value);
		}

		// A list query keeps the documents that agree with every reference parameter: "id" names a parent the document
		// refers to, "ids" the documents themselves, id_…/…_id the same field (or, missing, any reference) and "tour" the kind.
		static bool Matches(JObject _doc, JObject _p)
		{
			foreach (JProperty f in _p.Properties())
			{
				string v = Str(f.Value);
				if (v == "") continue;
				if (f.Name == "ids") { if (!Split(f.Value).Contains(Str(_doc["id"]))) return false; }
				else if (f.Name == "id") { if (!Refers(_doc, v)) return false; }
				else if (IsRef(f.Name)) { if (_doc[f.Name] != null ? Str(_doc[f.Name]) != v : !Refers(_doc, v)) return false; }
				else if (f.Name == "tour" && _doc["tour"] != null && Str(_doc["tour"]) != v) return false;
			}
			return true;
		}

		// A document as answered: an event with its divisions, a division with its tour stops, a participant with its user.
		static JObject Expand(string _family, JObject _doc)
		{
			JObject doc = (JObject)_doc.DeepClone();
			string id = Str(doc["id"]);
			if (_family == "events")
				doc["divisions"] = new JArray(All("events_division").Where(d => Refers(d, id)).Select(d => Expand("events_division", d)));
			else if (_family == "events_division")
			{
				WithReward(doc, "id_reward_prizemoney", "prize_money_values");
				// An event division's stops read "tour_stops", a tour division's "events" and "nb_stops".
				doc["tour_stops"] = new JArray(All("tour_stop").Where(d => Refers(d, id)).Select(StopWithEvent));
				doc["events"] = doc["tour_stops"].DeepClone();
				doc["nb_stops"] = ((JArray)doc["events"]).Count;
			}
			else if (_family == "registration_membership")
				doc["divisions"] = new JArray(All("registration_membershiptype").Where(d => Refers(d, id)));
			else if (_family == "events_participant" && Load("user", Str(doc["id_user"])) is JObject user)
				doc["user"] = user;
			return doc;
		}

		// A tour stop with the event of its event division (id, name, dates).
		static JObject StopWithEvent(JObject _stop)
		{
			JObject ev = Load("events", Str(Load("events_division", Str(_stop["id_eventdivision"]))?["id_event"]));
			if (ev != null) foreach (string f in new[] { "id", "name", "date_start", "date_end" }) _stop[f == "id" ? "id_event" : f == "name" ? "event_name" : f] = ev[f];
			return WithReward(_stop, "id_reward_points", "points_values");
		}

		// The amounts by rank of the org_reward the document names in _reward, answered as its _values.
		static JObject WithReward(JObject _doc, string _reward, string _values)
		{
			JObject reward = Load("org_reward", Str(_doc[_reward]));
			if (reward != null) _doc[_values] = reward["rewards"];
			return _doc;
		}

		// The document an edit or delete names: by "id", else the one whose reference fields all agree with the
		// parameters' (e.g. a roster entry by team_id and id_user).
		static JObject Target(string _family, JObject _p)
		{
			if (Str(_p["id"]) != "") return Load(_family, Str(_p["id"]));
			List<JProperty> refs = _p.Properties().Where(f => IsRef(f.Name) && Str(f.Value) != "").ToList();
			return refs.Count == 0 ? null : All(_family).FirstOrDefault(d => refs.All(f => Str(d[f.Name]) == Str(f.Value)));
		}

		static JArray Query(string _family, JObject _p, Func<JObject, bool> _more = null)
		{
			return new JArray(All(_family).Where(d => Matches(d, _p) && (_more == null || _more(d))).Select(d => Expand(_family, d)));
		}

		// The family a search "type" (or a name's "type:" prefix) names.
		static string TypeFamily(string _type, string _default)
		{
			switch (_type)
			{
				case "user": case "athlete": return "user";
				case "event": case "competition": case "tour": return "events";
				case "organization": case "organizer": return "organization";
				case "organization_division": return "org_ageclass";
			}
			return _default;
		}

		// ------------------------------------------------------------ generic rules

		static JToken Generic(string _function, JObject _p)
		{
			int u = _function.IndexOf('_');
			string prefix = (u < 0 ? _function : _function.Substring(0, u)).ToLowerInvariant();
			string verb = null, noun = "";
			bool many = false;
			foreach (string w in Regex.Split(u < 0 ? "" : _function.Substring(u + 1), "(?=[A-Z])"))
			{
				string l = w.ToLowerInvariant();
				if (verb == null && Verbs.Contains(l)) verb = l;
				else if (l == "list" || l == "multi") many = true;
				else noun += l;
			}
			if (verb == null) throw new Failure(ERROR_UNKNOWN_FUNCTION);
			if (noun.EndsWith("sses")) { noun = noun.Substring(0, noun.Length - 2); many = true; }
			else if (noun.EndsWith("s") && !noun.EndsWith("ss") && !noun.EndsWith("us")) { noun = noun.Substring(0, noun.Length - 1); many = true; }
			string family = noun == "" ? prefix : prefix + "_" + noun;
			if (Aliases.TryGetValue(family, out string alias)) family = alias;
			if (prefix == "tour" && family == "events") _p["tour"] = "1";

			// A save sends {"id", "content": {...}}: the content's fields are the document's.
			bool save = _p["content"] is JObject;
			if (save)
			{
				JObject c = (JObject)_p["content"];
				_p.Remove("content");
				_p.Merge(c);
			}
			string id = Str(_p["id"]);
			if (family == "organization") { _p.Remove("is_validated"); _p.Remove("stripe_user_id"); }

			switch (verb)
			{
				case "add":
				case "create":
					return Add(family, _p);
				case "edit":
				case "update":
				case "set":
					JObject doc = Target(family, _p) ?? (save && id != "" ? new JObject() : throw new Failure(ERROR_NOT_FOUND));
					doc.Merge(_p, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
					return Expand(family, Store(family, doc));
				case "delete":
					JObject gone = Target(family, _p) ?? throw new Failure(ERROR_NOT_FOUND);
					File.Delete(FileOf(family, Str(gone["id"])));
					return new JObject { { "id", gone["id"] } };
				case "search":
					string type = Str(_p["type"]), text = Str(_p["search"]).ToLowerInvariant();
					if (type == "tour" || type == "event") _p["tour"] = type == "tour" ? "1" : "0";
					return Query(TypeFamily(type, family), _p, d => Str(d["name"]).ToLowerInvariant().Contains(text));
				case "get":
					if (!many && Load(family, id) != null) return Expand(family, Load(family, id));
					JArray list = Query(family, _p);
					if (!many && list.Count == 0) throw new Failure(ERROR_NOT_FOUND);
					return list;
				default:
					return Query(family, _p);
			}
		}

		// ------------------------------------------------------------ functions whose callers read a particular shape

		static JToken Special(string _function, JObject _p)
		{
			string id = Str(_p["id"]);
			switch (_function)
			{
				case "appUser_startSession": return StartSession("cognito_id", _p, false);
				case "appUser_admin_startSession": return StartSession("firebase_id", _p, true);
				case "appUserAdmin_setEmail": return SetAdminEmail(_p);
				case "appUserAdmin_resendEmailCode":
				{
					JObject user = Need("appuser", id);
					if (Str(user["email_confirmed"]) == "1") throw new Failure(ERROR_REFUSED);
					NewEmailCode(user);
					return Store("appuser", user);
				}
				case "appUserAdmin_verifyEmail":
				{
					JObject user = Need("appuser", id);
					if (Str(_p["code"]) == "" || Str(user["email_code"]) != Str(_p["code"])) throw new Failure(ERROR_REFUSED);
					user["email_confirmed"] = 1;
					user.Remove("email_code");
					return Store("appuser", user);
				}
				case "user_getNames":
				{
					// ids are "type:id"; the answer maps each to the document's name ("" when unknown).
					var names = new JObject();
					foreach (string full in Split(_p["ids"]))
					{
						int colon = full.IndexOf(':');
						string type = colon < 0 ? "user" : full.Substring(0, colon);
						JObject doc = Load(TypeFamily(type, type), full.Substring(colon + 1));
						names[full] = doc == null ? "" : Str(doc["name"]);
					}
					return names;
				}
				case "events_find": return FindEvents(_p);
				case "org_findTplHeatDraw":
				{
					// The organization's heat-draw templates of the scoring type; is_public "1", or no organization, keeps the public ones.
					bool onlyPublic = Str(_p["is_public"]) == "1" || id == "";
					return Query("org_tplheatdraw", new JObject { { "id", id } },
						d => Str(d["scoring_type"]) == Str(_p["scoring_type"]) && (!onlyPublic || Str(d["is_public"]) == "1"));
				}
				case "stats_get":
					// The stats the backend keeps for a user under a filter key (documents of the family "stats").
					return All("stats").FirstOrDefault(d => Str(d["user_id"]) == Str(_p["user_id"]) && Str(d["filter_key"]) == Str(_p["filter_key"]))
						?? throw new Failure(ERROR_NOT_FOUND);
				case "video_createLive":
					// A new live video of the event's area on each call (the family video_getLive reads by id), with the
					// stream id, playback id and stream key that the streaming service makes new for it.
					return Store("video_live", new JObject
					{
						{ "event_id", id }, { "event_area", Str(_p["area"]) }, { "name", Str(_p["name"]) },
						{ "date_creation", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
						{ "stream_id", Guid.NewGuid().ToString("N") }, { "playback_id", Guid.NewGuid().ToString("N") },
						{ "playback_stream_key", Guid.NewGuid().ToString("N") },
					});
				case "events_add":
				{
					// "division_to_create" is a division's JSON text, made in the new event.
					string division = Str(_p["division_to_create"]);
					_p.Remove("division_to_create");
					JObject ev = Add("events", _p);
					if (division != "")
					{
						JObject d = JObject.Parse(division);
						d["id_event"] = ev["id"];
						Add("events_division", d);
					}
					return Expand("events", ev);
				}
				case "events_addDivisionMulti":
				{
					var added = new JArray();
					foreach (JObject d in (_p["content"]?["divisions"] as JArray ?? new JArray()).OfType<JObject>())
					{
						d["id_event"] = id;
						added.Add(Add("events_division", d));
					}
					return added;
				}
				case "events_editStatus":
				{
					// The status goes to the event and to the division named.
					JObject ev = Need("events", id);
					foreach (string field in new[] { "status", "status_sub", "status_content" }) ev[field] = _p[field];
					Store("events", ev);
					JObject division = Load("events_division", Str(_p["id_division"]));
					if (division != null)
					{
						foreach (string field in new[] { "status", "status_sub", "status_content" }) division[field] = _p[field];
						Store("events_division", division);
					}
					return Expand("events", ev);
				}
				case "events_updateSeeding":
					foreach (JObject item in (_p["participants"] as JArray ?? new JArray()).OfType<JObject>())
					{
						JObject participant = Load("events_participant", Str(item["id"]));
						if (participant == null) continue;
						participant["seed"] = item["seed"];
						Store("events_participant", participant);
					}
					return new JObject();
				case "events_confirmParticipant":
				{
					JObject participant = Need("events_participant", id);
					participant["registration"] = "confirmed";
					Store("events_participant", participant);
					return new JObject();
				}
				case "events_moveParticipant":
				{
					// The participant goes to the destination division and is answered.
					JObject participant = Need("events_participant", id);
					participant["id_event"] = _p["id_destination"];
					return Expand("events_participant", Store("events_participant", participant));
				}
				case "events_exportData":
				{
					// One flat row (the document's plain fields) per participant, member or order of the object.
					string family = Str(_p["type"]) == "member" ? "registration_member" : Str(_p["type"]) == "event_orders" ? "events_order" : "events_participant";
					return new JArray(Query(family, new JObject { { "id", id } }).Select(d => new JObject(((JObject)d).Properties().Where(f => f.Value is JValue))));
				}
				case "events_updateSchedule":
				{
					// Empty starts or breaks are left as they are; each round's schedule goes into its division's draw.
					JObject ev = Need("events", Str(_p["id_event"]));
					if (Str(_p["starts"]) != "") ev["schedule_starts"] = _p["starts"];
					if (Str(_p["breaks"]) != "") ev["schedule_breaks"] = _p["breaks"];
					foreach (string division in Split(_p["divisions"]))
					{
						JObject draw = Load("events_heatdraw", division);
						if (draw == null) continue;
						foreach (JObject action in (draw["actions"] as JArray ?? new JArray()).OfType<JObject>())
							foreach (JObject round in (_p["rounds"] as JArray ?? new JArray()).OfType<JObject>().Where(r => Str(r["id"]) == Str(action["id"])))
								action.Merge(round);
						Store("events_heatdraw", draw);
					}
					return Expand("events", Store("events", ev));
				}
				case "events_importResults":
				{
					// An event's final results: each participant's entry takes its rank, prize money and data log, and
					// each tour stop result goes to its tour division's ranking (as tour_editPoints does).
					foreach (JObject item in (_p["participants"] as JArray ?? new JArray()).OfType<JObject>())
					{
						JObject participant = Load("events_participant", Str(item["id"]));
						if (participant == null) continue;
						participant.Merge(item);
						Store("events_participant", participant);
					}
					foreach (JObject item in (_p["tour_stop_participants"] as JArray ?? new JArray()).OfType<JObject>())
					{
						JObject stop = Load("tour_stop", Str(item["id_tourdivisionstop"]));
						if (stop != null)
							Special("tour_editPoints", new JObject { { "id", stop["id_tourdivision"] }, { "id_stop", item["id_tourdivisionstop"] },
								{ "id_user", item["id_user"] }, { "points", item["points"] } });
					}
					return new JObject();
				}
				case "events_getHeatDraw":
					// A division never saved has an empty draw (no actions).
					return Load("events_heatdraw", id) ?? new JObject { { "actions", new JArray() } };
				case "events_getNbParticipants":
					return Query("events_participant", new JObject { { "id", id } }).Count;
				case "events_getDetailed":
					return new JObject
					{
						{ "heat_draw", Load("events_heatdraw", id) ?? new JObject { { "actions", new JArray() } } },
						{ "participants", Query("events_participant", new JObject { { "id", id } }) },
						{ "feed", Feed(id, int.MinValue) },
					};
				case "events_putFeed":
					// {"stream", "records": [...]}: the batch is written to its stream (by default the division's).
					foreach (JObject item in (_p["records"] as JArray ?? new JArray()).OfType<JObject>()) AddFeedEvent(item, Str(_p["stream"]));
					return new JObject();
				case "events_getFeedFromRedis":
					return Feed(Str(_p["event_id"]), (int)Num(_p["last_event_id"]));
				case "events_syncFeed":
				{
					if (Str(_p["action"]) == "max")
					{
						var max = new JObject();
						foreach (string division in Split(_p["divisions"]))
							max[division] = Feed(division, int.MinValue).Select(e => (int)Num(e["event_index"])).DefaultIfEmpty(0).Max();
						return max;
					}
					foreach (JObject item in (_p["to_add"] as JArray ?? new JArray()).OfType<JObject>()) AddFeedEvent(item);
					var missing = new JArray();
					foreach (JProperty wanted in (_p["to_get"] as JObject ?? new JObject()).Properties())
						foreach (JToken e in Feed(wanted.Name, (int)Num(wanted.Value))) missing.Add(e);
					return missing;
				}
				case "registration_getMembers":
					return new JObject
					{
						{ "members", Members(Str(_p["id_organization"]), "") },
						{ "selected", _p["filter_type"] }, { "page", _p["page"] }, { "page_nb", 1 },
					};
				case "tour_editPoints":
				{
					// The user's points at a stop of the tour division; totals and ranks follow.
					JObject entry = All("tour_ranking").FirstOrDefault(d => Str(d["id_tourdivision"]) == id && Str(d["id_user"]) == Str(_p["id_user"]))
						?? new JObject { { "id_tourdivision", id }, { "id_user", _p["id_user"] }, { "results", new JArray() } };
					JArray results = (JArray)entry["results"];
					results.Where(r => Str(r["id_tourdivisionstop"]) == Str(_p["id_stop"])).ToList().ForEach(r => r.Remove());
					results.Add(new JObject { { "id_tourdivisionstop", _p["id_stop"] }, { "id_user", _p["id_user"] }, { "points", (int)Num(_p["points"]) } });
					entry["points"] = results.Sum(r => (int)Num(r["points"]));
					Store("tour_ranking", entry);
					int rank = 1;
					foreach (JObject e in All("tour_ranking").Where(d => Str(d["id_tourdivision"]) == id).OrderByDescending(d => Num(d["points"])))
					{
						e["rank"] = rank++;
						Store("tour_ranking", e);
					}
					return new JObject();
				}
				case "tour_getRanking":
					return new JArray(Query("tour_ranking", new JObject { { "id", id } }).OrderBy(d => Num(d["rank"])));
				case "tour_validateDivision":
				{
					JObject division = Need("events_division", id);
					division["status"] = 4;
					return Expand("events_division", Store("events_division", division));
				}
				case "tour_getDivisionList":
				{
					// The organization's tour divisions of the same age class and sport, by id and name.
					var options = new JObject();
					foreach (JObject d in All("events_division").Where(d => Str(d["id_division"]) == Str(_p["id_division"]) && Str(d["id_sport"]) == Str(_p["id_sport"])))
					{
						JObject tour = Load("events", Str(d["id_event"]));
						if (tour != null && Str(tour["tour"]) == "1" && Str(tour["organization_id"]) == Str(_p["id_org"])) options[Str(d["id"])] = Str(tour["name"]) + " - " + Str(d["name"]);
					}
					return options;
				}
				case "registration_getMembershipsOptionsCompetitor":
				case "registration_bibGetMemberships":
				{
					var options = new JObject();
					foreach (JObject m in Query("registration_membership", new JObject { { "id_organization", _p["id_organization"] } }))
						options[Str(m["id"])] = Str(m["name"]);
					return options;
				}
				case "registration_searchMember":
					return Members(Str(_p["id_organization"]), Str(_p["search"]).ToLowerInvariant());
				case "registration_deleteUserMembership":
				{
					string membership = Str(_p["id_membership_user"]);
					Need("registration_membershipuser", membership);
					File.Delete(FileOf("registration_membershipuser", membership));
					return (JObject)Members(Str(_p["id_organization"]), "").FirstOrDefault(m => Str(m["id"]) == Str(_p["id_athlete"]))
						?? new JObject { { "id", _p["id_athlete"] } };
				}
				case "registration_bibGetMembers":
					// The race numbers of a membership: one row per user membership, with its athlete's and membership's names.
					return new JArray(All("registration_membershipuser").Where(d => Str(d["id_membership"]) == Str(_p["id_membership"])).Select(d => new JObject
					{
						{ "id", d["id"] }, { "athlete_id", d["id_athlete"] }, { "name", Str(Load("user", Str(d["id_athlete"]))?["name"]) },
						{ "membership_name", Str(Load("registration_membership", Str(d["id_membership"]))?["name"]) },
						{ "bib_number", d["bib_number"] }, { "id_region", d["id_region"] }, { "id_division", d["id_division"] },
					}));
			}
			return null;
		}

		// An organization's members: the users holding its memberships (registration_membershipuser documents), each
		// with its user document and memberships; _search keeps the users whose name holds it.
		static JArray Members(string _orgId, string _search)
		{
			return new JArray(All("registration_membershipuser").Where(d => Str(d["id_organization"]) == _orgId).GroupBy(d => Str(d["id_athlete"]))
				.Select(g => new JObject { { "id", g.Key }, { "user", Load("user", g.Key) }, { "memberships", new JArray(g) } })
				.Where(m => Str((m["user"] as JObject)?["name"]).ToLowerInvariant().Contains(_search)));
		}

		static double Num(JToken _t)
		{
			return double.TryParse(Str(_t), NumberStyles.Float, CultureInfo.InvariantCulture, out double n) ? n : 0;
		}

		// The app user of a sign-in id, made at its first session; an admin has a list of organizations.
		static JObject StartSession(string _key, JObject _p, bool _admin)
		{
			string signInId = Str(_p[_key]);
			if (signInId == "") throw new Failure(ERROR_NOT_FOUND);
			JObject user = All("appuser").FirstOrDefault(d => Str(d[_key]) == signInId);
			if (user == null)
			{
				user = new JObject { { _key, signInId }, { "email", _p["email"] ?? "" } };
				if (_admin) user["organizations"] = new JArray();
				Add("appuser", user);
			}
			return user;
		}

		// Sign-up of an organizer: checks the email and the organization name (simulation "1" only checks), then makes
		// the organization and its owner, whose email waits for the code sent (written to the log).
		static JObject SetAdminEmail(JObject _p)
		{
			string email = Str(_p["email"]), firebaseId = Str(_p["firebase_id"]), orgName = Str(_p["org_name"]);
			if (email != "" && All("appuser").Any(d => string.Equals(Str(d["email"]), email, StringComparison.OrdinalIgnoreCase) && Str(d["firebase_id"]) != firebaseId))
				throw new Failure(ERROR_EMAIL_USED);
			if (orgName != "" && All("organization").Any(d => string.Equals(Str(d["name"]), orgName, StringComparison.OrdinalIgnoreCase)))
				throw new Failure(ERROR_REFUSED);
			if (Str(_p["simulation"]) == "1") return new JObject();

			JObject org = Add("organization", new JObject { { "name", orgName }, { "sports", _p["org_sports"] } });
			JObject user = All("appuser").FirstOrDefault(d => firebaseId != "" && Str(d["firebase_id"]) == firebaseId)
				?? new JObject { { "firebase_id", firebaseId } };
			user["name"] = _p["name"];
			user["email"] = email;
			user["email_confirmed"] = 0;
			JArray orgs = user["organizations"] as JArray ?? new JArray();
			orgs.Add(new JObject { { "id_organization", org["id"] }, { "access_rights", 0 } });
			user["organizations"] = orgs;
			NewEmailCode(user);
			Store("appuser", user);
			return org;
		}

		static readonly Random __random = new Random();

		static void NewEmailCode(JObject _user)
		{
			_user["email_code"] = __random.Next(100000, 1000000).ToString(CultureInfo.InvariantCulture);
			UnityEngine.Debug.Log("[Backend] email code for " + Str(_user["email"]) + ": " + Str(_user["email_code"]));
		}

		// ------------------------------------------------------------ event feed: the division's Kinesis stream

		static JArray Feed(string _division, int _after)
		{
			var feed = new JArray();
			foreach (byte[] data in Amazon.Kinesis.AmazonKinesisClient.ReadAll(FEED_STREAM_PREFIX + _division))
			{
				JObject e;
				try { e = JObject.Parse(Encoding.UTF8.GetString(data)); } catch (JsonReaderException) { continue; }
				if (Num(e["event_index"]) > _after) feed.Add(e);
			}
			return feed;
		}

		// Adds a feed event to its division's stream unless that index is there already.
		static void AddFeedEvent(JObject _event, string _stream = "")
		{
			string division = Str(_event["event_id"]);
			if (_stream == "" && division == "") return;
			if (_stream == "") _stream = FEED_STREAM_PREFIX + division;
			if (division != "" && Feed(division, int.MinValue).Any(e => Str(e["event_index"]) == Str(_event["event_index"]))) return;
			Amazon.Kinesis.AmazonKinesisClient.Append(_stream, Encoding.UTF8.GetBytes(_event.ToString(Formatting.None)), division);
		}

		static JArray FindEvents(JObject _p)
		{
			string search = Str(_p["search"]), value = Str(_p["value"]);
			List<string> orgs = Split(_p["filter_organizer"]);
			bool onlyPublic = Str(_p["only_public"]) == "1";
			return Query("events", _p, d =>
				(orgs.Count == 0 || orgs.Contains(Str(d["organization_id"])))
				&& !(onlyPublic && Str(d["is_private"]) == "1")
				&& (search == "organization" ? Str(d["organization_id"]) == value
					: search == "status_ok" ? Str(d["status"]) == value
					: search == "status_nok" ? Str(d["status"]) != value
					: search == "test_events" ? Str(d["is_test"]) == "1"
					: true));
		}
	}
}
