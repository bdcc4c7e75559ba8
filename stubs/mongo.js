// Stand-in for a MongoDB server: just enough wire protocol for MongoDB.Driver's basic CRUD,
// with one nedb file per collection under stubs/data/<db>.<collection>.db.
const net = require('net'), path = require('path');
const { BSON, Long } = require('bson');
const Datastore = require('@seald-io/nedb');

const stores = {};
const store = ns => stores[ns] ??= new Datastore({ filename: path.join(__dirname, 'data', ns + '.db'), autoload: true });

const hello = id => ({
  ismaster: true, helloOk: true, maxWireVersion: 21, minWireVersion: 0, maxBsonObjectSize: 16777216,
  maxMessageSizeBytes: 48000000, maxWriteBatchSize: 100000, localTime: new Date(), connectionId: id, ok: 1
});
const cursor = (ns, firstBatch) => ({ cursor: { firstBatch, id: Long.fromNumber(0), ns }, ok: 1 });

async function run(cmd, id) {
  const name = Object.keys(cmd)[0], ns = cmd.$db + '.' + cmd[name];
  switch (name.toLowerCase()) {
    case 'hello': case 'ismaster': return hello(id);
    case 'find': {
      let c = store(ns).findAsync(cmd.filter || {});
      if (cmd.sort) c = c.sort(cmd.sort);
      if (cmd.skip > 0) c = c.skip(cmd.skip);
      if (cmd.limit) c = c.limit(Math.abs(cmd.limit));
      return cursor(ns, await c);
    }
    case 'aggregate': {
      const n = await store(ns).countAsync(cmd.pipeline[0]?.$match || {});
      return cursor(ns, n ? [{ _id: 1, n }] : []);
    }
    case 'insert':
      await store(ns).insertAsync(cmd.documents);
      return { n: cmd.documents.length, ok: 1 };
    case 'update': {
      let n = 0;
      for (const u of cmd.updates) n += (await store(ns).updateAsync(u.q, u.u, { upsert: !!u.upsert, multi: !!u.multi })).numAffected;
      return { n, nModified: n, ok: 1 };
    }
    case 'delete': {
      let n = 0;
      for (const d of cmd.deletes) n += await store(ns).removeAsync(d.q, { multi: d.limit !== 1 });
      return { n, ok: 1 };
    }
    default: return { ok: 1 };
  }
}

function frame(responseTo, opCode, prefix, doc) {
  const b = Buffer.concat([Buffer.alloc(16), prefix, BSON.serialize(doc)]);
  b.writeInt32LE(b.length, 0);
  b.writeInt32LE(responseTo, 8);
  b.writeInt32LE(opCode, 12);
  return b;
}

async function handle(msg, id) {
  const requestId = msg.readInt32LE(4);
  if (msg.readInt32LE(12) === 2004) {
    const prefix = Buffer.alloc(20);
    prefix.writeInt32LE(1, 16);
    return frame(requestId, 1, prefix, hello(id));
  }
  let cmd = {}, seqs = {}, i = 20;
  while (i < msg.length) {
    const size = msg.readInt32LE(i + 1);
    if (msg[i] === 0) cmd = BSON.deserialize(msg.subarray(i + 1, i + 1 + size));
    else {
      const end = i + 1 + size, z = msg.indexOf(0, i + 5), docs = [];
      for (let j = z + 1; j < end; j += msg.readInt32LE(j)) docs.push(BSON.deserialize(msg.subarray(j, j + msg.readInt32LE(j))));
      seqs[msg.toString('utf8', i + 5, z)] = docs;
    }
    i += 1 + size;
  }
  let reply;
  try { reply = await run(Object.assign(cmd, seqs), id); }
  catch (e) { reply = { ok: 0, errmsg: e.message }; }
  return frame(requestId, 2013, Buffer.alloc(5), reply);
}

let connections = 0;
net.createServer(sock => {
  const id = ++connections;
  let buf = Buffer.alloc(0), queue = Promise.resolve();
  sock.on('data', chunk => {
    buf = Buffer.concat([buf, chunk]);
    while (buf.length >= 4 && buf.length >= buf.readInt32LE(0)) {
      const msg = buf.subarray(0, buf.readInt32LE(0));
      buf = buf.subarray(msg.length);
      queue = queue.then(() => handle(msg, id)).then(r => sock.write(r), () => sock.destroy());
    }
  });
  sock.on('error', () => {});
}).listen(process.env.MONGO_PORT || 27017, '127.0.0.1');
