// Stand-in for Brevo's e-mail and SMS HTTP API: each accepted message becomes one JSON line in stubs/data/outbox.jsonl.
const http = require('http'), fs = require('fs'), path = require('path');
const dir = path.join(__dirname, 'data'), outbox = path.join(dir, 'outbox.jsonl');
let count = 0;

http.createServer((req, res) => {
  let data = '';
  req.on('data', c => data += c);
  req.on('end', () => {
    const send = (status, body) => res.writeHead(status, { 'Content-Type': 'application/json' }).end(JSON.stringify(body));
    if (req.method !== 'POST' || !['/v3/smtp/email', '/v3/transactionalSMS/sms'].includes(req.url)) return send(404, { message: 'not found' });
    if (!req.headers['api-key']) return send(401, { message: 'Key not found', code: 'unauthorized' });
    let body;
    try { body = JSON.parse(data); } catch { return send(400, { message: 'invalid JSON', code: 'bad_request' }); }
    fs.mkdirSync(dir, { recursive: true });
    fs.appendFileSync(outbox, JSON.stringify({ path: req.url, body }) + '\n');
    send(201, { messageId: `<${Date.now()}.${++count}@brevo.stub>` });
  });
}).listen(process.env.BREVO_PORT || 8025, '127.0.0.1');
