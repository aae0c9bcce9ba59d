/*
 * Provides one process-wide HTTP client through a lazily built singleton, with a request filter
 * and JSON helpers around it. Construction reads the capture and detection switches from the
 * command line and app settings, computes a signature, and only then builds the HttpClient, whose
 * proxy and default headers depend on those values. Each verb method funnels into
 * SendRequestAsync. That method runs BehaviorValidator when detection is on, attaches caller
 * headers and a timestamp, sends, and logs in capture mode. HttpClientExtensions add JSON
 * serialization, status checks and deserialization over GetAsync and PostAsync.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RenmeTra.Bizlogic.Common
{
    /// <summary>
    /// 统一的HTTP客户端，可选通过本地代理抓包
    /// </summary>
    public class UnifiedHttpClient : IDisposable
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safety mode runs the private constructor at most
        /// once, on the first read of Instance, even when threads race.
        /// </summary>
        private static readonly Lazy<UnifiedHttpClient> _instance = 
            new Lazy<UnifiedHttpClient>(() => new UnifiedHttpClient());
        
        public static UnifiedHttpClient Instance => _instance.Value;
        
        private readonly HttpClient _httpClient;
        private readonly BehaviorValidator _behaviorValidator;
        private readonly bool _enablePacketCapture;
        private readonly bool _enableBehaviorDetection;
        private readonly string _applicationSignature;
        
        private UnifiedHttpClient()
        {
            // 检查是否启用抓包模式
            _enablePacketCapture = CheckPacketCaptureEnabled();
            _enableBehaviorDetection = CheckBehaviorDetectionEnabled();
            _applicationSignature = GenerateApplicationSignature();
            
            // CreateHttpClient reads _enablePacketCapture and _applicationSignature, so both must
            // be assigned above before this call. Moved earlier, it would see their default
            // values.
            _httpClient = CreateHttpClient();
            _behaviorValidator = new BehaviorValidator();
            
            LogInitialization();
        }
        
        private HttpClient CreateHttpClient()
        {
            // This assignment replaces the process-wide setting, so every
            // ServicePointManager-based connection in the process, not only this client's, is
            // limited to TLS 1.2.
            ServicePointManager.SecurityProtocol = 
                System.Net.SecurityProtocolType.Tls12;
  
            var handler = new HttpClientHandler();
            
            // 如果启用抓包，配置代理
            if (_enablePacketCapture)
            {
                handler.UseProxy = true;
                // Capture mode sends all traffic through a proxy on the local machine at port
                // 8888; otherwise the handler keeps its default proxy behaviour.
                handler.Proxy = new WebProxy("127.0.0.1", 8888);
                Console.WriteLine("[DEBUG] 已启用抓包模式，代理设置为 127.0.0.1:8888");
            }
            
            // Every request carries these defaults: a fixed User-Agent, the constructor's
            // signature and the assembly version. A request running past 30 seconds is cancelled
            // by HttpClient with a TaskCanceledException.
            var httpClient = new HttpClient(handler)
            {
                DefaultRequestHeaders = 
                {
                    {"User-Agent", "BridgeTool/1.0"},
                    {"X-App-Signature", _applicationSignature},
                    {"X-Build-Version", GetBuildVersion()}
                },
                Timeout = TimeSpan.FromSeconds(30)
            };
            
            return httpClient;
        }
        
        private bool CheckPacketCaptureEnabled()
        {
            // 检查命令行参数或配置文件来决定是否启用抓包
            string[] args = Environment.GetCommandLineArgs();
            foreach (var arg in args)
            {
                // This is a case-insensitive substring test, so any argument containing the flag,
                // such as "--ENABLE-CAPTURE=1", turns capture on. args[0], the executable path, is
                // checked as well.
                if (arg.ToLower().Contains("--enable-capture"))
                {
                    return true;
                }
            }
            
            // 检查配置文件
            string configValue = System.Configuration.ConfigurationManager.AppSettings["EnablePacketCapture"];
            // Either source is enough. From configuration, only "true" in any letter case enables
            // capture.
            if (!string.IsNullOrEmpty(configValue) && configValue.ToLower() == "true")
            {
                return true;
            }
            
            return false;
        }
        
        private bool CheckBehaviorDetectionEnabled()
        {
            // 默认启用行为检测
            string configValue = System.Configuration.ConfigurationManager.AppSettings["EnableBehaviorDetection"];
            // Detection is opt-out: only "false" in any case disables it, and a missing, empty or
            // other value keeps it on.
            if (string.IsNullOrEmpty(configValue) || configValue.ToLower() != "false")
            {
                return true;
            }
            return false;
        }
        
        private string GenerateApplicationSignature()
        {
            try
            {
                string assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                string fileHash = CalculateFileHash(assemblyLocation);
                string machineId = Environment.MachineName;
                
                // Joins the first 8 hex characters of the assembly's SHA-256 with the machine
                // name's string hash as 8 uppercase hex digits, e.g. "3fa2c1d0-1A2B3C4D". Any
                // failure, such as an unreadable assembly file, yields "UNKNOWN-SIGNATURE".
                string signature = $"{fileHash.Substring(0, 8)}-{machineId.GetHashCode():X8}";
                return signature;
            }
            catch
            {
                return "UNKNOWN-SIGNATURE";
            }
        }
        
        private string CalculateFileHash(string filePath)
        {
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                using (var fileStream = System.IO.File.OpenRead(filePath))
                {
                    var hash = sha256.ComputeHash(fileStream);
                    // BitConverter emits dash-separated pairs. Removing the dashes and lowercasing
                    // leaves 64 lowercase hex characters for SHA-256.
                    return BitConverter.ToString(hash).Replace("-", "").ToLower();
                }
            }
        }
        
        private string GetBuildVersion()
        {
            try
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "1.0.0.0";
            }
            catch
            {
                return "1.0.0.0";
            }
        }
        
        private void LogInitialization()
        {
            Console.WriteLine($"[INFO] UnifiedHttpClient 初始化完成");
            Console.WriteLine($"[INFO] 抓包模式: {(_enablePacketCapture ? "启用" : "禁用")}");
            Console.WriteLine($"[INFO] 行为检测: {(_enableBehaviorDetection ? "启用" : "禁用")}");
            Console.WriteLine($"[INFO] 应用签名: {_applicationSignature}");
        }
        
        #region HTTP方法封装
        
        /// <summary>
        /// 发送GET请求
        /// </summary>
        public async Task<HttpResponseMessage> GetAsync(string url, Dictionary<string, string> headers = null)
        {
            return await SendRequestAsync(HttpMethod.Get, url, null, headers);
        }
        
        /// <summary>
        /// 发送POST请求
        /// </summary>
        public async Task<HttpResponseMessage> PostAsync(string url, object data, Dictionary<string, string> headers = null)
        {
            // The body is data.ToString() sent as UTF-8 JSON, so callers must pass text that is
            // already JSON; PostJsonAsync does that serialization. Null data sends no body, and
            // PutAsync follows the same rule.
            var content = data != null ? new StringContent(data.ToString(), Encoding.UTF8, "application/json") : null;
            return await SendRequestAsync(HttpMethod.Post, url, content, headers);
        }
        
        /// <summary>
        /// 发送PUT请求
        /// </summary>
        public async Task<HttpResponseMessage> PutAsync(string url, object data, Dictionary<string, string> headers = null)
        {
            var content = data != null ? new StringContent(data.ToString(), Encoding.UTF8, "application/json") : null;
            return await SendRequestAsync(HttpMethod.Put, url, content, headers);
        }
        
        /// <summary>
        /// 发送DELETE请求
        /// </summary>
        public async Task<HttpResponseMessage> DeleteAsync(string url, Dictionary<string, string> headers = null)
        {
            return await SendRequestAsync(HttpMethod.Delete, url, null, headers);
        }
        
        #endregion
        
        #region 核心请求方法
        
        /// <summary>
        /// 统一的HTTP请求发送方法
        /// </summary>
        private async Task<HttpResponseMessage> SendRequestAsync(HttpMethod method, string url, HttpContent content, Dictionary<string, string> headers)
        {
            // 1. 行为验证（如果启用）
            if (_enableBehaviorDetection)
            {
                // A rejected request throws InvalidOperationException before any network call is
                // made.
                var validationResult = _behaviorValidator.ValidateRequest(method, url, content);
                if (!validationResult.IsValid)
                {
                    throw new InvalidOperationException($"请求被行为检测拦截: {validationResult.ErrorMessage}");
                }
            }
            
            // 2. 构建请求
            var request = new HttpRequestMessage(method, url);
            
            // 添加内容
            if (content != null)
            {
                request.Content = content;
            }
            
            // 添加自定义头
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // TryAddWithoutValidation skips format checks. It returns false instead of
                    // throwing when a header cannot go on the request headers, such as a content
                    // header, so those entries are dropped silently.
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            
            // 3. 添加时间戳头
            request.Headers.TryAddWithoutValidation("X-Request-Timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            
            // 4. 发送请求
            var response = await _httpClient.SendAsync(request);
            
            // 5. 记录日志（如果启用抓包）
            if (_enablePacketCapture)
            {
                // Logging happens only after a response arrives; a failed send or timeout throws
                // past this point and is not logged.
                LogRequest(method, url, response.StatusCode);
            }
            
            // The response is returned undisposed and unchecked: non-success status codes do not
            // throw here, and the caller owns disposal.
            return response;
        }
        
        private void LogRequest(HttpMethod method, string url, HttpStatusCode statusCode)
        {
            Console.WriteLine($"[HTTP] {method} {url} -> {(int)statusCode} {statusCode}");
        }
        
        #endregion
        
        public void Dispose()
        {
            // Disposing affects every user of Instance, because the Lazy keeps returning this same
            // object afterwards.
            _httpClient?.Dispose();
        }
    }
    
    /// <summary>
    /// 行为验证器
    /// </summary>
    public class BehaviorValidator
    {
        private readonly HashSet<string> _allowedDomains;
        private readonly HashSet<string> _blockedPaths;
        
        public BehaviorValidator()
        {
            _allowedDomains = new HashSet<string>
            {
                "api.portal.example",
                "cdn.portal.example", 
                "update.portal.example",
                "localhost",
                "127.0.0.1",
                "test.tender.example",
                "www.tender.example",
                "203.0.113.10"
            };
            
            // These prefixes are matched case-insensitively from the start of the path, so
            // "/Administrator" is blocked by "/admin" while "/api/admin" is not.
            _blockedPaths = new HashSet<string>
            {
                "/admin", "/system", "/backdoor"
            };
        }
        
        public ValidationResult ValidateRequest(HttpMethod method, string url, HttpContent content)
        {
            try
            {
                // A relative or malformed URL throws here, and the catch reports it as an invalid
                // result instead of an exception.
                var uri = new Uri(url);
                
                // 检查协议
                if (uri.Scheme != "https" && uri.Scheme != "http")
                {
                    return new ValidationResult(false, $"不支持的协议: {uri.Scheme}");
                }
                
                // 检查域名
                if (!_allowedDomains.Contains(uri.Host))
                {
                    return new ValidationResult(false, $"域名不在白名单中: {uri.Host}");
                }
                
                // 检查路径
                foreach (var blockedPath in _blockedPaths)
                {
                    if (uri.AbsolutePath.StartsWith(blockedPath, StringComparison.OrdinalIgnoreCase))
                    {
                        return new ValidationResult(false, $"请求路径被禁止: {uri.AbsolutePath}");
                    }
                }
                
                // 检查请求频率
                if (!CheckRequestRate(uri.Host))
                {
                    return new ValidationResult(false, "请求频率过高");
                }
                
                return new ValidationResult(true, null);
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, $"URL验证失败: {ex.Message}");
            }
        }
        
        private bool CheckRequestRate(string host)
        {
            // Returns true for every host, so this step never rejects a request.
            return true;
        }
    }
    
    /// <summary>
    /// 验证结果
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
        /// Immutable pair: ErrorMessage is null when IsValid is true and carries the rejection text
        /// otherwise.
        /// </summary>
        public bool IsValid { get; }
        public string ErrorMessage { get; }
        
        public ValidationResult(bool isValid, string errorMessage)
        {
            IsValid = isValid;
            ErrorMessage = errorMessage;
        }
    }
    
    /// <summary>
    /// HTTP客户端扩展方法
    /// </summary>
    public static class HttpClientExtensions
    {
        /// <summary>
        /// 发送JSON请求并解析JSON响应
        /// </summary>
        public static async Task<T> GetJsonAsync<T>(this UnifiedHttpClient client, string url, Dictionary<string, string> headers = null)
        {
            var response = await client.GetAsync(url, headers);
            // Any non-2xx status throws HttpRequestException before the body is read.
            response.EnsureSuccessStatusCode();
            
            var json = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(json);
        }
        
        /// <summary>
        /// 发送JSON POST请求并解析JSON响应
        /// </summary>
        public static async Task<T> PostJsonAsync<T>(this UnifiedHttpClient client, string url, object data, Dictionary<string, string> headers = null)
        {
            // A string passes through as already-serialized JSON and null stays null, which sends
            // no body. Any other object is serialized with Newtonsoft.Json first.
            var payload = data == null || data is string ? data : JsonConvert.SerializeObject(data);
            var response = await client.PostAsync(url, payload, headers);
            response.EnsureSuccessStatusCode();
            
            var json = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
