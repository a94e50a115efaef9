// Device stand-in: NOT part of the bindings. On a desktop it plays what an iOS device gives them at
// run time: the app's native half (the UP_* functions that src/ declares) and, behind it, Apple's
// StoreKit and App Store. Its store sells the products of a catalog file; the host (a test or the
// example) plays the device and its user through the StandIn_* functions: the catalog, the app's
// run loop, closing a product page, and the payment queue's events. Its trial check always answers
// as a trial build; there is no licensed mode. Built with g++ into lib__Internal.so by
// StandIn.targets; its state is one per process.
#include <nlohmann/json.hpp>
#include <cstdio>
#include <cstring>
#include <fstream>
#include <functional>
#include <map>
#include <set>
#include <sstream>
#include <string>
#include <vector>

using json = nlohmann::json;
using std::string;

// The managed entry: the key of a callback and its arguments as a JSON object.
typedef void (*Entry)(const char* key, const char* args);

struct Object {
	string cls;
	string delegate;
	std::map<string, string> handlers;  // selector -> key of the managed callback
	std::set<string> optionals;         // optional selectors the managed object reported
	json data = json::object();         // what the class holds
	bool pending = false;               // a started request not yet answered or cancelled
};

static Entry entry;
static std::map<string, Object> objects;
static std::map<string, json> catalog;  // product identifier -> the product's data
static bool storeReachable;
static std::vector<std::function<void()>> runLoop;
static string defaultQueue;
static unsigned long lastId;

// The classes whose objects can be made, with the selectors their instances answer.
static const std::map<string, string> classes = {
	{"NSObject", "init"},
	{"NSError", "init code domain"},
	{"NSLocale", "init localeIdentifier"},
	{"UIViewController", "init"},
	{"SKProduct", "init productIdentifier localizedTitle localizedDescription price priceLocale downloadable downloadContentVersion downloadContentLengths"},
	{"SKProductsResponse", "init products invalidProductIdentifiers"},
	{"SKRequest", "init delegate setDelegate: start cancel"},
	{"SKProductsRequest", "init initWithProductIdentifiers: delegate setDelegate: start cancel"},
	{"SKStoreProductViewController", "init delegate setDelegate: loadProductWithParameters:completionBlock:"},
	{"SKPaymentQueue", "init addTransactionObserver:"},
	{"UP_SKRequestDelegate", "init"},
	{"UP_SKProductsRequestDelegate", "init"},
	{"UP_SKStoreProductViewControllerDelegate", "init"},
	{"UP_SKPaymentTransactionObserver", "init"},
};

// Strings handed to managed code are malloc'd: the marshaller frees them.
static char* give(const string& value) { return strdup(value.c_str()); }

static string make(const string& cls, const json& data = json::object()) {
	char uuid[40];
	snprintf(uuid, sizeof uuid, "5A1D0000-0000-4000-8000-%012lX", ++lastId);
	objects[uuid].cls = cls;
	objects[uuid].data = data;
	return uuid;
}

static string makeError(long code) { return make("NSError", {{"domain", "SKErrorDomain"}, {"code", code}}); }

static string text(const char* uuid, const char* name) {
	const json& value = objects[uuid].data[name];
	return value.is_string() ? value.get<string>() : value.dump();
}

static void call(string key, const json& args) {
	if (entry && !key.empty()) entry(key.c_str(), args.dump().c_str());
}

// Sends a protocol selector to a delegate object: an optional one only where it was reported.
static void send(const string& target, const string& selector, bool required, const json& args) {
	auto object = objects.find(target);
	if (object == objects.end() || !(required || object->second.optionals.count(selector))) return;
	auto handler = object->second.handlers.find(selector);
	if (handler != object->second.handlers.end()) call(handler->second, args);
}

static void answerLookup(const string& request) {
	Object& lookup = objects[request];
	if (!lookup.pending) return;
	lookup.pending = false;
	string delegate = lookup.delegate;
	if (!storeReachable) {
		send(delegate, "request:didFailWithError:", false, {{"request", request}, {"error", makeError(0)}});
		return;
	}
	json products = json::array(), invalid = json::array();
	for (const json& id : lookup.data["productIdentifiers"]) {
		auto product = catalog.find(id.get<string>());
		if (product == catalog.end()) invalid.push_back(id);
		else products.push_back({{"class", "SKProduct"}, {"uuid", make("SKProduct", product->second)}});
	}
	string response = make("SKProductsResponse", {{"products", products}, {"invalidProductIdentifiers", invalid}});
	send(delegate, "productsRequest:didReceiveResponse:", true, {{"request", request}, {"response", response}});
	send(delegate, "requestDidFinish:", false, {{"request", request}});
}

#pragma GCC visibility push(default)
extern "C" {

// The bindings' start-up.
void UP_CoreXT_init(Entry managedEntry) { entry = managedEntry; }

int UP_CoreXT_checkTrial() {
	fputs("TRIAL: this is a trial build of the iOS StoreKit bindings, not licensed for a released app.\n", stderr);
	return 1;
}

int UP_IAPXT_init() { return 1; }

// Objects and delegate proxies.
char* UP_NSObject_alloc_init(const char* cls) { return give(classes.count(cls) ? make(cls) : ""); }

int UP_NSObject_instancesRespondToSelector(const char* cls, const char* selector) {
	auto known = classes.find(cls);
	if (known == classes.end()) return 0;
	std::istringstream selectors(known->second);
	string answered;
	while (selectors >> answered)
		if (answered == selector) return 1;
	return 0;
}

void UP_ProtocolBase_add_optionals(const char* obj, const char* selectors) {
	for (const json& selector : json::parse(selectors)) objects[obj].optionals.insert(selector.get<string>());
}

#define HANDLER(cls, name, selector) \
	void UP_##cls##_set__##name##__handler(const char* obj, const char* key) { objects[obj].handlers[selector] = key; }
HANDLER(SKRequestDelegate, request_didFailWithError, "request:didFailWithError:")
HANDLER(SKRequestDelegate, requestDidFinish, "requestDidFinish:")
HANDLER(SKProductsRequestDelegate, productsRequest_didReceiveResponse, "productsRequest:didReceiveResponse:")
HANDLER(SKStoreProductViewControllerDelegate, productViewControllerDidFinish, "productViewControllerDidFinish:")
HANDLER(SKPaymentTransactionObserver, paymentQueue_updatedTransactions, "paymentQueue:updatedTransactions:")
HANDLER(SKPaymentTransactionObserver, paymentQueue_removedTransactions, "paymentQueue:removedTransactions:")
HANDLER(SKPaymentTransactionObserver, paymentQueue_restoreCompletedTransactionsFailedWithError, "paymentQueue:restoreCompletedTransactionsFailedWithError:")
HANDLER(SKPaymentTransactionObserver, paymentQueue_updatedDownloads, "paymentQueue:updatedDownloads:")
HANDLER(SKPaymentTransactionObserver, paymentQueueRestoreCompletedTransactionsFinished, "paymentQueueRestoreCompletedTransactionsFinished:")

char* UP_SKRequest_get_delegate(const char* obj) { return give(objects[obj].delegate); }
void UP_SKRequest_set_delegate(const char* obj, const char* value) { objects[obj].delegate = value; }
char* UP_SKProductsRequest_get_delegate(const char* obj) { return UP_SKRequest_get_delegate(obj); }
void UP_SKProductsRequest_set_delegate(const char* obj, const char* value) { UP_SKRequest_set_delegate(obj, value); }
char* UP_SKStoreProductViewController_get_delegate(const char* obj) { return UP_SKRequest_get_delegate(obj); }
void UP_SKStoreProductViewController_set_delegate(const char* obj, const char* value) { UP_SKRequest_set_delegate(obj, value); }

// Product lookup: answered when the run loop turns, unless cancelled before.
char* UP_SKProductsRequest_alloc_initWithProductIdentifiers_(const char* cls, const char* identifiers) {
	return give(make(cls, {{"productIdentifiers", json::parse(identifiers)}}));
}

void UP_SKRequest_start(const char* obj) {
	string request = obj;
	objects[request].pending = true;
	runLoop.push_back([request] { answerLookup(request); });
}

void UP_SKRequest_cancel(const char* obj) { objects[obj].pending = false; }

char* UP_SKProductsResponse_get_products(const char* obj) { return give(text(obj, "products")); }
char* UP_SKProductsResponse_get_invalidProductIdentifiers(const char* obj) { return give(text(obj, "invalidProductIdentifiers")); }

char* UP_SKProduct_get_productIdentifier(const char* obj) { return give(text(obj, "productIdentifier")); }
char* UP_SKProduct_get_localizedTitle(const char* obj) { return give(text(obj, "localizedTitle")); }
char* UP_SKProduct_get_localizedDescription(const char* obj) { return give(text(obj, "localizedDescription")); }
double UP_SKProduct_get_price(const char* obj) { return objects[obj].data["price"].get<double>(); }
char* UP_SKProduct_get_priceLocale(const char* obj) { return give(text(obj, "priceLocale")); }
int UP_SKProduct_get_downloadable(const char* obj) { return !text(obj, "downloadContentVersion").empty(); }
char* UP_SKProduct_get_downloadContentVersion(const char* obj) { return give(text(obj, "downloadContentVersion")); }
char* UP_SKProduct_get_downloadContentLengths(const char* obj) { return give(text(obj, "downloadContentLengths")); }

char* UP_NSLocale_get_localeIdentifier(const char* obj) { return give(text(obj, "localeIdentifier")); }
long UP_NSError_get_code(const char* obj) { return objects[obj].data["code"].get<long>(); }
char* UP_NSError_get_domain(const char* obj) { return give(text(obj, "domain")); }

// The product page: loads, when the run loop turns, an item of the catalog.
void UP_SKStoreProductViewController_loadProductWithParameters_completionBlock_(const char* obj, const char* parameters, const char* block) {
	json item = json::parse(parameters)["id"];  // SKStoreProductParameterITunesItemIdentifier
	string identifier = item.is_string() ? item.get<string>() : item.dump(), key = block;
	runLoop.push_back([identifier, key] {
		bool loaded = catalog.count(identifier) > 0;
		call(key, {{"result", loaded}, {"error", loaded ? "" : makeError(5)}});  // SKError.StoreProductNotAvailable
	});
}

// The payment queue.
char* UP_SKPaymentQueue_defaultQueue() {
	if (defaultQueue.empty()) defaultQueue = make("SKPaymentQueue");
	return give(defaultQueue);
}

void UP_SKPaymentQueue_addTransactionObserver_(const char* obj, const char* observer) {
	objects[obj].data["observers"].push_back(observer);
}

// Host controls: the device's and its user's part.

// One product a line, tab-separated: identifier, title, description, price, locale[, content
// version, content lengths comma-separated]. A file that can't be read leaves the store unreachable.
void StandIn_LoadCatalog(const char* path) {
	catalog.clear();
	std::ifstream file(path);
	storeReachable = file.is_open();
	string line;
	while (std::getline(file, line)) {
		std::vector<string> fields;
		std::istringstream columns(line);
		for (string column; std::getline(columns, column, '\t');) fields.push_back(column);
		if (fields.size() < 5) continue;
		fields.resize(7);
		json lengths = json::array();
		std::istringstream numbers(fields[6]);
		for (string number; std::getline(numbers, number, ',');) lengths.push_back(std::stoll(number));
		catalog[fields[0]] = {
			{"productIdentifier", fields[0]}, {"localizedTitle", fields[1]}, {"localizedDescription", fields[2]},
			{"price", std::stod(fields[3])}, {"priceLocale", make("NSLocale", {{"localeIdentifier", fields[4]}})},
			{"downloadContentVersion", fields[5]}, {"downloadContentLengths", lengths}};
	}
}

// The app's main run loop turns: the answers queued since the last turn are delivered.
void StandIn_RunLoop() {
	std::vector<std::function<void()>> work;
	work.swap(runLoop);
	for (auto& answer : work) answer();
}

// The user closes the product page.
void StandIn_FinishProductView(const char* controller) {
	send(objects[controller].delegate, "productViewControllerDidFinish:", false, {{"viewController", controller}});
}

// The store's payment queue sends the selector, with the arguments (a JSON object, its queue
// argument left out), to each observer added to the default queue.
void StandIn_PostQueueEvent(const char* selector, const char* arguments) {
	if (defaultQueue.empty()) return;
	json args = json::parse(arguments);
	args["queue"] = defaultQueue;
	json observers = objects[defaultQueue].data["observers"];
	for (const json& observer : observers)
		send(observer.get<string>(), selector, string(selector) == "paymentQueue:updatedTransactions:", args);
}

}
#pragma GCC visibility pop
